using System.Collections.Generic;
using UnityEngine.UI;

public class LeagueCreateMenu : UIMenu
{
    private const int NumTeams = 8;

    public Text title;
    public LeagueCreateMenu_TeamList teamList;
    public PreQuickMatchMenu_SelectTeam selectTeam;
    public OptionItemUIButton gameModeItem;
    public OptionItemUIButton numPlayersItem;
    public OptionItemUIButton durationItem;
    public PadButton playButton;
    public PadButton backButton;

    private string leagueDataId;
    private string clickedTeamId;

    public void Init(string leagueDataId)
    {
        this.leagueDataId = leagueDataId;
        title.text = LocalisationManager.Retrieve("createLeague").ToUpper();

        gameModeItem.Init(LocalisationManager.Retrieve("gameMode").ToUpper(), new List<MultiButtonPair> {
            new MultiButtonPair(LocalisationManager.Retrieve("sevenASide").ToUpper(), GameMode.SevenASide),
            new MultiButtonPair(LocalisationManager.Retrieve("elevenASide").ToUpper(), GameMode.ElevenASide)
        });
        List<MultiButtonPair> numPlayersOptions = new List<MultiButtonPair>();
        for (int i = 1; i <= NumTeams; i++)
        {
            numPlayersOptions.Add(new MultiButtonPair(i.ToString(), i));
        }
        numPlayersItem.Init(LocalisationManager.Retrieve("players").ToUpper(), numPlayersOptions);
        durationItem.Init(LocalisationManager.Retrieve("halfDuration").ToUpper(), GameConfig.RetrieveDurationMultiButtonPairList());
        durationItem.SetIndex(1);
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
        selectTeam.Show(TeamConfigDatabase.RetrieveTeamDataListByGameMode((string)gameModeItem.CurrentValue).FindAll(team => team.id != clickedTeamId));
        selectTeam.onClick += HandleOnSelectTeamClick;
        selectTeam.OnClose += HandleOnSelectTeamClose;
    }

    private void HandleOnSelectTeamClick(TeamConfig teamConfig)
    {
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
        List<LeagueTeamData> teamDataList = teamList.RetrieveTeamDataList().ConvertAll(teamData => new LeagueTeamData(teamData));
        string leagueName = LocalisationManager.Retrieve("league").ToUpper() + " " + leagueDataId.Substring(leagueDataId.Length - 2);
        LeagueData leagueData = new LeagueData(leagueDataId, leagueName, (string)gameModeItem.CurrentValue, teamDataList);
        leagueData.competitionData.duration = (int)durationItem.CurrentValue;
        leagueData.CheckForEnd();
        LeagueDataManager.Instance.StoreLeagueData(leagueData);
        App.Instance.ShowLeagueMenu(leagueData, true);
    }
}
