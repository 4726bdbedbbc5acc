/// <summary>
/// Shows a tournament's current round through the shared next-match menu, passing the current
/// round's data and name and the "TournamentMenu" id to the base Init. When a match is set up, it
/// keeps the base config, then marks it as a Tournament match that references this tournament, with
/// useExtraTime and usePK turned on.
/// </summary>
public class TournamentNextMatchMenu : CompetitionNextMatchMenu 
{
	private TournamentData tournamentData;

	public void Init (TournamentData tournamentData)
	{
		this.tournamentData = tournamentData;

		Init (tournamentData.competitionData, tournamentData.CurrentRoundData, tournamentData.CurrentRoundName, "TournamentMenu");
	}

	protected override void CreateMatchConfig (CompetitionMatchData matchData)
	{
		base.CreateMatchConfig (matchData);
		MatchManager.instance.currentMatch.matchConfig.metaGameMode = MetaGameMode.Tournament;
		MatchManager.instance.currentMatch.matchConfig.currentTournamentData = tournamentData;
		MatchManager.instance.currentMatch.matchConfig.useExtraTime = true;
		MatchManager.instance.currentMatch.matchConfig.usePK = true;
	}
}
