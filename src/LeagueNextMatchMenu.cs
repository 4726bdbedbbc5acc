/// <summary>
/// Next-match menu for a league. It passes the league's competition data, current round and round
/// name to the shared competition menu, with "LeagueMenu" as the last argument. After the base
/// class builds the match config, it marks the match as a league match and attaches this league's
/// data.
/// </summary>
public class LeagueNextMatchMenu : CompetitionNextMatchMenu 
{
	private LeagueData leagueData;

	public void Init (LeagueData leagueData)
	{
		this.leagueData = leagueData;

		Init (leagueData.competitionData, leagueData.CurrentRoundData, leagueData.CurrentRoundName, "LeagueMenu");
	}

	protected override void CreateMatchConfig (CompetitionMatchData matchData)
	{
		base.CreateMatchConfig (matchData);
		MatchManager.instance.currentMatch.matchConfig.metaGameMode = MetaGameMode.League;
		MatchManager.instance.currentMatch.matchConfig.currentLeagueData = leagueData;
	}
}
