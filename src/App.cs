/*
 * Keeps one persistent stack of menus across scenes, and only the top menu is active. Every Show
 * method goes through ShowMenu, which deactivates the current top (or destroys it when replacing),
 * instantiates the new menu and pushes it; Back destroys the top and reactivates the one below.
 * Loading a scene empties the stack, and entering the Main scene rebuilds the start path chosen by
 * startFromMenuId, so a competition menu can come back after a match in the Game scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class App : Singleton<App>
{
    /// <summary>
    /// Read by ShowStartMenu; any value other than the three menu ids it checks leaves only the
    /// main menu.
    /// </summary>
    public string startFromMenuId = "MainMenu";
    public string sceneToLoadFromTutorial;
    /// <summary>
    /// Save id used to reload the league or tournament when the start path leads to its menu.
    /// </summary>
    public string lastLoadedCompetitionSaveId;

    private readonly List<UIMenu> menuStack = new List<UIMenu>();

    private void Awake()
    {
        // Kept alive across scene loads so the stack and the sceneLoaded subscription outlive each
        // scene.
        DontDestroyOnLoad(this);
        SceneManager.sceneLoaded += HandleOnSceneLoaded;
    }

    private void Start()
    {
        ShowStartMenu();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= HandleOnSceneLoaded;
    }

    private void HandleOnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The listed menus belonged to the scene that was left, so the stack starts empty again.
        menuStack.Clear();
        if (scene.name == "Main")
        {
            ShowStartMenu();
        }
    }

    private void ShowStartMenu()
    {
        // Start and the scene-loaded handler both call this; with menus already stacked it does
        // nothing, so no second set is built.
        if (menuStack.Count > 0) return;

        ShowMainMenu();
        // Each branch stacks the menus a user would have passed through, so Back retraces them:
        // for MatchMenu the stack becomes main, load game, story mode, match.
        if (startFromMenuId == "MatchMenu")
        {
            ShowLoadGameMenu();
            ShowStoryModeMenu(false);
            ShowMatchMenu();
        }
        else if (startFromMenuId == "LeagueMenu")
        {
            ShowArcadeModeMenu();
            ShowLeagueLoadMenu();
            // Passing false keeps the load menu under the league menu instead of replacing it.
            ShowLeagueMenu(LeagueDataManager.Instance.RetrieveLeagueData(lastLoadedCompetitionSaveId), false);
        }
        else if (startFromMenuId == "TournamentMenu")
        {
            ShowArcadeModeMenu();
            ShowTournamentLoadMenu();
            ShowTournamentMenu(TournamentDataManager.Instance.RetrieveTournamentData(lastLoadedCompetitionSaveId), false);
        }
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void Back()
    {
        // Needs at least two menus: after the top is removed and destroyed, the new top is made
        // active again.
        UIMenu menu = menuStack[menuStack.Count - 1];
        menuStack.Remove(menu);
        Destroy(menu.gameObject);
        menuStack[menuStack.Count - 1].SetMenuActive(true);
    }

    private T ShowMenu<T>(GameObject prefab, bool replaceCurrentMenu) where T : UIMenu
    {
        // Wraps prefab instantiation in a factory so both overloads share the stack handling.
        return ShowMenu(() => Instantiate(prefab).GetComponent<T>(), replaceCurrentMenu);
    }

    private T ShowMenu<T>(Func<T> instantiateMenu, bool replaceCurrentMenu) where T : UIMenu
    {
        // Replacing needs a non-empty stack. Example: with stack [A, B], replacing destroys B,
        // then A is deactivated and the new C pushed, giving [A, C], so Back from C returns to A.
        if (replaceCurrentMenu)
        {
            Destroy(menuStack[menuStack.Count - 1].gameObject);
            menuStack.RemoveAt(menuStack.Count - 1);
        }
        if (menuStack.Count > 0)
        {
            menuStack[menuStack.Count - 1].SetMenuActive(false);
        }
        // The previous top is deactivated before the new menu exists, and the new menu is pushed
        // before the caller runs Init on it.
        T menu = instantiateMenu();
        menuStack.Add(menu);
        return menu;
    }

    public void ShowMainMenu()
    {
        ShowMenu<MainMenu>(UIMenuDatabase.Instance.mainMenuPrefab, false).Init();
    }

    public void ShowLoadGameMenu()
    {
        ShowMenu(MenuManager.instantiateLoadGameMenu, false).Init();
    }

    public void ShowArcadeModeMenu()
    {
        ShowMenu<ArcadeModeMenu>(UIMenuDatabase.Instance.arcadeModeMenuPrefab, false).Init();
    }

    public void ShowOptionsMenu()
    {
        ShowMenu(MenuManager.instantiateOptionsMenu, false).Init();
    }

    public void ShowCreditsMenu()
    {
        ShowMenu(MenuManager.instantiateCreditsMenu, false).Init();
    }

    public void showCreateTeamMenu()
    {
        ShowMenu<CreateTeamMenu>(UIMenuDatabase.Instance.createTeamMenuPrefab, false).Init();
    }

    public void ShowStoryModeMenu(bool isNewGame)
    {
        // A new game replaces the current top menu instead of stacking on it.
        ShowMenu(MenuManager.instantiateStoryModeMenu, isNewGame).Init();
    }

    public void ShowChangeFormationMenu(TeamConfig teamConfig, string tournamentId, string gameMode)
    {
        ShowMenu(UIMenuDatabase.Instance.InstantiateChangeFormationMenu, false).Init(LocalisationManager.Retrieve("formation"), teamConfig, tournamentId, gameMode);
    }

    public void ShowCustomiseCharacterMenu(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        ShowMenu<CustomiseCharacterMenu>(UIMenuDatabase.Instance.customiseCharacterMenuPrefab, false).Init(teamConfig, playerConfig);
    }

    public void ShowItemListMenu(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        ShowMenu(GameUIMenuDatabase.instantiateItemListMenu, false).Init(teamConfig, playerConfig);
    }

    public void ShowMatchMenu()
    {
        MatchMenu matchMenu = ShowMenu<MatchMenu>(UIMenuDatabase.Instance.matchMenuPrefab, false);
        matchMenu.Init();
        matchMenu.CheckForTutorial();
    }

    public void ShowQuickMatchMenu()
    {
        ShowMenu<PreQuickMatchMenu>(UIMenuDatabase.Instance.preQuickMatchMenuPrefab, false).Init();
    }

    public void ShowTournamentLoadMenu()
    {
        ShowMenu<LoadCompetitionMenu>(UIMenuDatabase.Instance.loadCompetitionMenuPrefab, false).Init(CompetitionType.Tournament);
    }

    public void ShowLeagueLoadMenu()
    {
        ShowMenu<LoadCompetitionMenu>(UIMenuDatabase.Instance.loadCompetitionMenuPrefab, false).Init(CompetitionType.League);
    }

    public void ShowLeagueMenu(LeagueData leagueData, bool isNewLeague)
    {
        // isNewLeague true replaces the current top menu; the tournament version does the same
        // with isNewTournament.
        ShowMenu<LeagueMenu>(UIMenuDatabase.Instance.leagueMenuPrefab, isNewLeague).Init(leagueData);
    }

    public void ShowLeagueNextMatchMenu(LeagueData leagueData)
    {
        ShowMenu<LeagueNextMatchMenu>(UIMenuDatabase.Instance.leagueNextMatchMenuPrefab, false).Init(leagueData);
    }

    public void ShowLeagueTableMenu(LeagueData leagueData)
    {
        ShowMenu<LeagueTableMenu>(UIMenuDatabase.Instance.leagueTableMenuPrefab, false).Init(leagueData);
    }

    public void ShowLeagueEndMenu(LeagueData leagueData)
    {
        ShowCompetitionEndMenu(leagueData.Winner);
    }

    private void ShowCompetitionEndMenu(CompetitionTeamData winner)
    {
        OkMenu okMenu = ShowMenu<OkMenu>(UIMenuDatabase.Instance.okMenuPrefab, false);
        okMenu.Init(LocalisationManager.Retrieve("winner") + ": " + winner.teamConfig.name);
        // Pressing Ok pops this Ok menu and reactivates the menu under it.
        okMenu.OnOkClick += Back;
    }

    public void ShowCreateLeagueMenu(string leagueDataId)
    {
        ShowMenu<LeagueCreateMenu>(UIMenuDatabase.Instance.leagueCreateMenuPrefab, false).Init(leagueDataId);
    }

    public void ShowTournamentMenu(TournamentData tournamentData, bool isNewTournament)
    {
        ShowMenu<TournamentMenu>(UIMenuDatabase.Instance.tournamentMenuPrefab, isNewTournament).Init(tournamentData);
    }

    public void ShowTournamentNextMatchMenu(TournamentData tournamentData)
    {
        ShowMenu<TournamentNextMatchMenu>(UIMenuDatabase.Instance.tournamentNextMatchMenuPrefab, false).Init(tournamentData);
    }

    public void ShowTournamentDrawMenu(TournamentData tournamentData)
    {
        ShowMenu<TournamentDrawMenu>(UIMenuDatabase.Instance.tournamentDrawMenuPrefab, false).Init(tournamentData);
    }

    public void ShowTournamentEndMenu(TournamentData tournamentData)
    {
        ShowCompetitionEndMenu(tournamentData.Winner);
    }

    public void ShowCreateTournamentMenu(string tournamentDataId)
    {
        ShowMenu<TournamentCreateMenu>(UIMenuDatabase.Instance.tournamentCreateMenuPrefab, false).Init(tournamentDataId);
    }

    public void ShowStoryModeCupEndMenu(string tournamentId, Action callback)
    {
        OkMenu okMenu = ShowMenu<OkMenu>(UIMenuDatabase.Instance.okMenuPrefab, false);
        okMenu.Init(LocalisationManager.Retrieve(tournamentId) + " " + LocalisationManager.Retrieve("winner"));
        // Back runs first, so the callback sees the Ok menu gone and the previous menu active.
        okMenu.OnOkClick += delegate
        {
            Back();
            callback();
        };
    }
}
