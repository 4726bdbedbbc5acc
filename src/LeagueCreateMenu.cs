/*
 * League creation menu: reuses CompetitionCreateMenu with league text keys and, when asked to
 * create, builds, stores and opens a new league.
 */
using System.Collections.Generic;

public class LeagueCreateMenu : CompetitionCreateMenu
{
    public void Init(string leagueDataId)
    {
        Init(leagueDataId, "createLeague", "league");
    }

    protected override void CreateCompetition(string leagueDataId, string leagueName, string gameMode, List<CompetitionTeamData> teamDataList, int duration)
    {
        LeagueData leagueData = new LeagueData(leagueDataId, leagueName, gameMode, teamDataList.ConvertAll(teamData => new LeagueTeamData(teamData)));
        leagueData.competitionData.duration = duration;
        // Run on the new league before it is stored and shown.
        leagueData.CheckForEnd();
        LeagueDataManager.Instance.StoreLeagueData(leagueData);
        App.Instance.ShowLeagueMenu(leagueData, true);
    }
}
