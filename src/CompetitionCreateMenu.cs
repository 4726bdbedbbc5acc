/*
 * Base for the league and tournament setup screens. Init fills the game mode, player count and
 * half duration options and draws eight random teams; changing mode or player count redraws them.
 * Clicking a team opens a picker of the mode's other teams, the pick is swapped in, and Play
 * passes the settings to the subclass's CreateCompetition.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public abstract class CompetitionCreateMenu : UIMenu
{
    /// <summary>
    /// Sets both the number of teams drawn and the highest player count offered.
    /// </summary>
    private const int NumTeams = 8;

    public Text title;
    public LeagueCreateMenu_TeamList teamList;
    public PreQuickMatchMenu_SelectTeam selectTeam;
    public OptionItemUIButton gameModeItem;
    public OptionItemUIButton numPlayersItem;
    public OptionItemUIButton durationItem;
    public PadButton playButton;
    public PadButton backButton;

    private string competitionDataId;
    private string nameId;
    private string clickedTeamId;

    protected void Init(string competitionDataId, string titleId, string nameId)
    {
        this.competitionDataId = competitionDataId;
        this.nameId = nameId;
        title.text = LocalisationManager.Retrieve(titleId).ToUpper();

        gameModeItem.Init(LocalisationManager.Retrieve("gameMode").ToUpper(), new List<MultiButtonPair> {
            new MultiButtonPair(LocalisationManager.Retrieve("sevenASide").ToUpper(), GameMode.SevenASide),
            new MultiButtonPair(LocalisationManager.Retrieve("elevenASide").ToUpper(), GameMode.ElevenASide)
        });
        List<MultiButtonPair> numPlayersOptions = new List<MultiButtonPair>();
        // Options 1 to 8 carry the number as an int value, which is cast back in RandomizeTeams.
        for (int i = 1; i <= NumTeams; i++)
        {
            numPlayersOptions.Add(new MultiButtonPair(i.ToString(), i));
        }
        numPlayersItem.Init(LocalisationManager.Retrieve("players").ToUpper(), numPlayersOptions);
        durationItem.Init(LocalisationManager.Retrieve("halfDuration").ToUpper(), GameConfig.RetrieveDurationMultiButtonPairList());
        durationItem.SetIndex(1);
        // Duration is not hooked: only mode and player count redraw the teams, and a redraw
        // discards any picks made by hand.
        gameModeItem.OnValueChanged += HandleOnOptionChanged;
        numPlayersItem.OnValueChanged += HandleOnOptionChanged;

        teamList.randomizeButton.SetText(LocalisationManager.Retrieve("randomize").ToUpper());
        teamList.randomizeButton.onClick += RandomizeTeams;
        teamList.OnTeamItemClick += HandleOnTeamItemClick;
        selectTeam.SetInputController(GUIManager.Instance.inputController);
        selectTeam.gameObject.SetActive(false);
        playButton.SetText(LocalisationManager.Retrieve("play").ToUpper());
        playButton.onClick += HandleOnPlayButtonClick;
        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        backButton.onClick += App.Instance.Back;

        // Reads the option items' current values, so it must come after their Init.
        RandomizeTeams();
        SetInitialSelectedUIElement(gameModeItem.gameObject);
    }

    public override void SetMenuEnabled(bool isEnabled)
    {
        base.SetMenuEnabled(isEnabled);
        gameModeItem.SetActive(isEnabled);
        numPlayersItem.SetActive(isEnabled);
        durationItem.SetActive(isEnabled);
        teamList.SetMenuEnabled(isEnabled);
        teamList.randomizeButton.SetActive(isEnabled);
        playButton.SetActive(isEnabled);
        backButton.SetActive(isEnabled);
    }

    private void RandomizeTeams()
    {
        List<string> teamIdList = TeamConfigDatabase.RetrieveRandomTeamIdList(NumTeams, (string)gameModeItem.CurrentValue);
        teamList.Init(teamIdList, (int)numPlayersItem.CurrentValue, false);
    }

    private void HandleOnOptionChanged(object value)
    {
        RandomizeTeams();
    }

    private void HandleOnTeamItemClick(TeamConfig teamConfig)
    {
        clickedTeamId = teamConfig.id;
        SetMenuEnabled(false);
        // Lists every team of the current mode except the clicked one, including teams already
        // drawn; the swap handles those.
        selectTeam.Show(TeamConfigDatabase.RetrieveTeamDataListByGameMode((string)gameModeItem.CurrentValue).FindAll(team => team.id != clickedTeamId));
        // Subscribed on each opening and removed in HandleOnSelectTeamClose, so handlers do not
        // pile up.
        selectTeam.onClick += HandleOnSelectTeamClick;
        selectTeam.OnClose += HandleOnSelectTeamClose;
    }

    private void HandleOnSelectTeamClick(TeamConfig teamConfig)
    {
        // Example: with list [A, B, C] and B clicked, picking D gives [A, D, C]; picking C,
        // already drawn, swaps the two and gives [A, C, B], so no team appears twice.
        List<string> teamIdList = teamList.teamIdList;
        int clickedIndex = teamIdList.IndexOf(clickedTeamId);
        int pickedIndex = teamIdList.IndexOf(teamConfig.id);
        if (pickedIndex >= 0) teamIdList[pickedIndex] = clickedTeamId;
        teamIdList[clickedIndex] = teamConfig.id;
        teamList.Init(teamIdList, teamList.numPlayers, false);
        HandleOnSelectTeamClose();
    }

    private void HandleOnSelectTeamClose()
    {
        selectTeam.onClick -= HandleOnSelectTeamClick;
        selectTeam.OnClose -= HandleOnSelectTeamClose;
        SetMenuEnabled(true);
    }

    private void HandleOnPlayButtonClick()
    {
        // The name is the localised nameId in capitals plus the id's last two characters, so an id
        // ending in 03 gives a name ending " 03"; the id needs at least two characters.
        string name = LocalisationManager.Retrieve(nameId).ToUpper() + " " + competitionDataId.Substring(competitionDataId.Length - 2);
        CreateCompetition(competitionDataId, name, (string)gameModeItem.CurrentValue, teamList.RetrieveTeamDataList(), (int)durationItem.CurrentValue);
    }

    protected abstract void CreateCompetition(string competitionDataId, string name, string gameMode, List<CompetitionTeamData> teamDataList, int duration);
}
