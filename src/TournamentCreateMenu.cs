/*
 * Turns the shared competition form into a knockout tournament. It builds the tournament with
 * first-round fixtures and sets its duration. It then plays out opening AI-only matches, saves the
 * tournament and opens its menu.
 */
using System.Collections.Generic;

public class TournamentCreateMenu : CompetitionCreateMenu
{
    public void Init(string tournamentDataId)
    {
        Init(tournamentDataId, "createTournament", "tournament");
    }

    protected override void CreateCompetition(string tournamentDataId, string tournamentName, string gameMode, List<CompetitionTeamData> teamDataList, int duration)
    {
        TournamentData tournamentData = new TournamentData(tournamentDataId, tournamentName, gameMode, teamDataList.ConvertAll(teamData => new TournamentTeamData(teamData)));
        tournamentData.competitionData.duration = duration;
        // Settles any leading AI matches before the first save, so the stored state starts at the
        // user's match.
        tournamentData.CheckForEnd();
        TournamentDataManager.Instance.StoreTournamentData(tournamentData);
        App.Instance.ShowTournamentMenu(tournamentData, true);
    }
}
