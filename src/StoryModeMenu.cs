/*
 * Story-mode hub menu whose buttons lead to play, formation change, customising or items.
 * Customise and items first list the user's team players as buttons and then open the chosen
 * player's menu. The team and tournament are read from the current saved match data each time a
 * button is pressed. Generated buttons are tracked, so every route through HidePlayerList destroys
 * them before another list or menu appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryModeMenu : UIMenu
{
    public Text title;
    public UIButton playButton;
    public UIButton formationButton;
    public UIButton customiseButton;
    public UIButton itemsButton;
    public PadButton backButton;

    public GameObject playerButtonPrefab;
    public VerticalList playerList;

    /// <summary>
    /// Owns the player buttons instantiated for the current list; HidePlayerList destroys them.
    /// </summary>
    private readonly List<PlayerConfigDataButton> playerButtonList = new List<PlayerConfigDataButton>();
    /// <summary>
    /// Chosen by whichever button opened the list, and called when a player is picked.
    /// </summary>
    private Action<TeamConfig, PlayerConfig> showPlayerMenu;
    private TeamConfig teamConfig;

    public void Init()
    {
        title.text = LocalisationManager.Retrieve("storyMode").ToUpper();
        playButton.SetText(LocalisationManager.Retrieve("play").ToUpper());
        formationButton.SetText(LocalisationManager.Retrieve("formation").ToUpper());
        customiseButton.SetText(LocalisationManager.Retrieve("customise").ToUpper());
        itemsButton.SetText(LocalisationManager.Retrieve("items").ToUpper());
        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());

        playButton.onClick += OnPlayButtonClick;
        formationButton.onClick += OnFormationButtonClick;
        customiseButton.onClick += OnCustomiseButtonClick;
        itemsButton.onClick += OnItemsButtonClick;
        backButton.onClick += App.Instance.Back;

        // The list stays hidden until customise or items fills it.
        playerList.gameObject.SetActive(false);

        SetInitialSelectedUIElement(playButton.gameObject);
    }

    private static MatchData CurrentMatchData
    {
        // Looked up again on each read, so callers that need it twice cache it in a local.
        get { return UserDataStore.RetrieveUserCurrentMatchData(GameConfig.gameSaveId); }
    }

    private void OnPlayButtonClick()
    {
        // Destroys any open player list before leaving this menu.
        HidePlayerList();
        App.Instance.ShowMatchMenu();
    }

    private void OnFormationButtonClick()
    {
        HidePlayerList();
        MatchData matchData = CurrentMatchData;
        App.Instance.ShowChangeFormationMenu(UserDataStore.RetrieveUserTeamConfig(GameConfig.gameSaveId, matchData.tournamentId), matchData.tournamentId, matchData.gameMode);
    }

    private void OnCustomiseButtonClick()
    {
        ShowPlayerList(true, App.Instance.ShowCustomiseCharacterMenu);
    }

    private void OnItemsButtonClick()
    {
        ShowPlayerList(false, App.Instance.ShowItemListMenu);
    }

    private void ShowPlayerList(bool editableOnly, Action<TeamConfig, PlayerConfig> showPlayerMenu)
    {
        // Clears an existing list first, so opening customise and then items does not stack two
        // sets of buttons.
        HidePlayerList();
        this.showPlayerMenu = showPlayerMenu;

        // Reads the team afresh, so a team changed in another menu shows up on the next open.
        string tournamentId = CurrentMatchData.tournamentId;
        teamConfig = UserDataStore.RetrieveUserTeamConfig(GameConfig.gameSaveId, tournamentId);

        List<Transform> buttonTransformList = new List<Transform>();
        foreach (PlayerConfig playerConfig in TeamConfigDatabase.RetrieveTeamPlayerList(teamConfig, tournamentId))
        {
            // Customise lists only editable players; items lists all of them.
            if (editableOnly && !playerConfig.canBeEdited) continue;

            PlayerConfigDataButton button = Instantiate(playerButtonPrefab).GetComponent<PlayerConfigDataButton>();
            // Label such as "SHORTNAME (POSITION)", upper-cased as a whole.
            button.SetText((playerConfig.ShortName + " (" + playerConfig.position + ")").ToUpper());
            button.SetData(playerConfig);
            button.onClick += OnPlayerButtonClick;
            playerButtonList.Add(button);
            buttonTransformList.Add(button.transform);
        }

        playerList.gameObject.SetActive(true);
        // Buttons are passed in the team's player order.
        playerList.init(buttonTransformList);
    }

    private void HidePlayerList()
    {
        foreach (PlayerConfigDataButton button in playerButtonList)
        {
            Destroy(button.gameObject);
        }
        // Cleared after destroying, so the next hide does not destroy the same objects again.
        playerButtonList.Clear();
        playerList.gameObject.SetActive(false);
    }

    private void OnPlayerButtonClick(PlayerConfig playerConfig)
    {
        // The teamConfig field survives the hide, so the callback still gets the team.
        HidePlayerList();
        showPlayerMenu(teamConfig, playerConfig);
    }
}
