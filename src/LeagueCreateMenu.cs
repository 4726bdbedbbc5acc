using System.Collections.Generic;
using UnityEngine.UI;

public class LeagueCreateMenu : UIMenu
{
    private const int NumTeams = 8;

    public Text title;
    public LeagueCreateMenu_TeamList teamList;
    public OptionItemUIButton gameModeItem;
    public OptionItemUIButton numPlayersItem;
    public PadButton playButton;
    public PadButton backButton;

    private string leagueDataId;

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
        gameModeItem.OnValueChanged += HandleOnOptionChanged;
        numPlayersItem.OnValueChanged += HandleOnOptionChanged;

        teamList.randomizeButton.SetText(LocalisationManager.Retrieve("randomize").ToUpper());
        teamList.randomizeButton.onClick += RandomizeTeams;
        playButton.SetText(LocalisationManager.Retrieve("play").ToUpper());
        playButton.onClick += HandleOnPlayButtonClick;
        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        backButton.onClick += App.Instance.Back;

        RandomizeTeams();
        SetInitialSelectedUIElement(gameModeItem.gameObject);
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

    private void HandleOnPlayButtonClick()
    {
        List<LeagueTeamData> teamDataList = teamList.RetrieveTeamDataList().ConvertAll(teamData => new LeagueTeamData(teamData));
        string leagueName = LocalisationManager.Retrieve("league").ToUpper() + " " + leagueDataId.Substring(leagueDataId.Length - 2);
        LeagueData leagueData = new LeagueData(leagueDataId, leagueName, (string)gameModeItem.CurrentValue, teamDataList);
        LeagueDataManager.Instance.StoreLeagueData(leagueData);
        App.Instance.ShowLeagueMenu(leagueData, true);
    }
}
