using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CompetitionTests
{
    /// <summary>Draws the teams as LeagueCreateMenu_TeamList does: the first numPlayers are P1.., the rest CPU.</summary>
    static List<CompetitionTeamData> Teams(int numTeams, int numPlayers)
    {
        return TeamConfigDatabase.RetrieveRandomTeamIdList(numTeams, GameMode.SevenASide).Select((id, i) => new CompetitionTeamData(
            TeamConfigDatabase.RetrieveTeamConfig(id), i >= numPlayers ? UserId.CPU : UserId.RetrieveUserIdByIndex(i))).ToList();
    }

    static LeagueData NewLeague(int numTeams, int numPlayers)
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        return new LeagueData("LeagueData02", "LEAGUE 02", GameMode.SevenASide, Teams(numTeams, numPlayers).ConvertAll(t => new LeagueTeamData(t)));
    }

    static TournamentData NewTournament(int numPlayers)
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        return new TournamentData("TournamentData01", "TOURNAMENT 01", GameMode.SevenASide, Teams(8, numPlayers).ConvertAll(t => new TournamentTeamData(t)));
    }

    /// <summary>Ends the current (user) match as EndMatchState does, the user winning (or losing) 1-0.</summary>
    static void PlayUserMatch(CompetitionMatchData match, System.Action<int, int> endCurrentMatch, System.Action checkForEnd, bool userWins = true)
    {
        Assert.False(match.IsAIMatch);
        if (match.homeTeamData.IsUser == userWins) endCurrentMatch(1, 0); else endCurrentMatch(0, 1);
        checkForEnd();
    }

    static IEnumerable<CompetitionMatchData> Matches(CompetitionData competition)
    {
        return competition.roundDataList.SelectMany(r => r.matchDataList);
    }

    [Fact]
    public void ANewLeagueOf4Or6TeamsHasEveryPairMeetOnce()
    {
        foreach (int numTeams in new[] { 4, 6 })
        {
            LeagueData league = NewLeague(numTeams, numTeams);
            var ids = league.teamDataList.Select(t => t.teamData.teamConfig.id).OrderBy(id => id);

            Assert.Equal(numTeams - 1, league.competitionData.roundDataList.Count);
            Assert.All(league.competitionData.roundDataList, r => Assert.Equal(ids,
                r.matchDataList.SelectMany(m => new[] { m.homeTeamData.teamConfig.id, m.awayTeamData.teamConfig.id }).OrderBy(id => id)));
            var pairs = Matches(league.competitionData).Select(m => string.Join("|", new[] { m.homeTeamData.teamConfig.id, m.awayTeamData.teamConfig.id }.OrderBy(id => id)));
            Assert.Equal(numTeams * (numTeams - 1) / 2, pairs.Distinct().Count());
            Assert.Equal(pairs.Count(), pairs.Distinct().Count());
        }
    }

    [Fact]
    public void EndCurrentMatchRecordsTheUserScoreAndGives3PointsForAWin1ForADraw0ForALoss()
    {
        LeagueData league = NewLeague(4, 4);
        CompetitionMatchData win = league.CurrentRoundData.CurrentMatchData;
        league.EndCurrentMatch(3, 1);
        CompetitionMatchData draw = league.CurrentRoundData.CurrentMatchData;
        league.EndCurrentMatch(2, 2);

        Assert.True(win.played && draw.played);
        Assert.Equal((3, 1), (win.HomeTeamNumGoals, win.AwayTeamNumGoals));
        var teams = new[] { win.homeTeamData, win.awayTeamData, draw.homeTeamData, draw.awayTeamData }.Select(t => league.RetrieveTeamData(t.teamConfig.id)).ToList();
        Assert.Equal((3, 1, 3, 2), (teams[0].points, teams[0].wins, teams[0].goalsFor, teams[0].goalsDifference));
        Assert.Equal((0, 1, -2), (teams[1].points, teams[1].losses, teams[1].goalsDifference));
        Assert.All(teams.GetRange(2, 2), t => Assert.Equal((1, 1, 2), (t.points, t.draws, t.goalsAgainst)));
        Assert.Equal(1, league.CurrentRoundIndex);
    }

    [Fact]
    public void AIOnlyMatchesArePlayedByTheSimulationUpToTheNextUserMatch()
    {
        LeagueData league = NewLeague(4, 1);
        league.CheckForEnd();
        for (int i = 0; i < 3 && !league.HasEnded; i++)
        {
            PlayUserMatch(league.CurrentRoundData.CurrentMatchData, league.EndCurrentMatch, league.CheckForEnd);
        }

        Assert.True(league.HasEnded);
        Assert.All(Matches(league.competitionData), m => Assert.True(m.played));
        Assert.All(Matches(league.competitionData).Where(m => m.IsAIMatch), m => Assert.True(m.homeTeamNumGoals <= m.homeTeamData.teamConfig.competitionMaxScore
            && m.awayTeamNumGoals <= m.awayTeamData.teamConfig.competitionMaxScore && m.homeTeamNumGoals >= 0 && m.awayTeamNumGoals >= 0));
        Assert.Equal(3 * 3, league.RetrieveTeamData(league.teamDataList.Single(t => t.teamData.IsUser).teamData.teamConfig.id).points);
    }

    [Fact]
    public void TheTableOrdersByPointsThenGoalDifferenceAndTheLeagueEndsWithItsWinner()
    {
        LeagueData league = NewLeague(4, 4);
        var index = league.teamDataList.Select((t, i) => (t.teamData.teamConfig.id, i)).ToDictionary(p => p.id, p => p.i);
        // goals[i, j]: goals team i scores against team j. Team 0 wins all; 1, 2 and 3 end level on 3 points with GD +1, -3, -1.
        int[,] goals = { { 0, 1, 1, 1 }, { 0, 0, 3, 0 }, { 0, 0, 0, 1 }, { 0, 1, 0, 0 } };
        while (!league.HasEnded)
        {
            CompetitionMatchData match = league.CurrentRoundData.CurrentMatchData;
            int home = index[match.homeTeamData.teamConfig.id], away = index[match.awayTeamData.teamConfig.id];
            league.EndCurrentMatch(goals[home, away], goals[away, home]);
            league.CheckForEnd();
        }

        CompetitionTeamData winner = league.Winner;
        var table = league.teamDataList.Select(t => index[t.teamData.teamConfig.id]);
        Assert.Equal(new[] { 0, 1, 3, 2 }, table);
        Assert.Equal(new[] { 9, 3, 3, 3 }, league.teamDataList.Select(t => t.points));
        Assert.Same(league.teamDataList[0].teamData, winner);
    }

    [Fact]
    public void ALeagueAndATournamentStoredReloadEqualAfterAFreshBootAndCanBeDeleted()
    {
        TournamentData tournament = NewTournament(1);
        tournament.CheckForEnd();
        PlayUserMatch(tournament.CurrentRoundData.CurrentMatchData, tournament.EndCurrentMatch, tournament.CheckForEnd);
        Singleton<TournamentDataManager>.Instance.StoreTournamentData(tournament);
        LeagueData league = new LeagueData("LeagueData02", "LEAGUE 02", GameMode.SevenASide, Teams(6, 1).ConvertAll(t => new LeagueTeamData(t)));
        league.CheckForEnd();
        league.EndCurrentMatch(2, 1);
        league.CheckForEnd();
        Singleton<LeagueDataManager>.Instance.StoreLeagueData(league);
        string leagueJson = LeagueData.ParseLeagueDataToJson(league), tournamentJson = TournamentData.ParseTournamentDataToJson(tournament);

        GameBoot.Boot();

        Assert.Equal(leagueJson, LeagueData.ParseLeagueDataToJson(Singleton<LeagueDataManager>.Instance.RetrieveLeagueData("LeagueData02")));
        Assert.Equal(tournamentJson, TournamentData.ParseTournamentDataToJson(Singleton<TournamentDataManager>.Instance.RetrieveTournamentData("TournamentData01")));
        Assert.False(Singleton<LeagueDataManager>.Instance.HasLeagueData("LeagueData01"));

        Singleton<LeagueDataManager>.Instance.DeleteLeagueData("LeagueData02");
        Singleton<TournamentDataManager>.Instance.DeleteTournamentData("TournamentData01");
        GameBoot.Boot();

        Assert.False(Singleton<LeagueDataManager>.Instance.HasLeagueData("LeagueData02"));
        Assert.False(Singleton<TournamentDataManager>.Instance.HasTournamentData("TournamentData01"));
    }

    [Fact]
    public void ATournamentOf8TeamsPlays3KnockoutRoundsWinnersGoOnAndTheFinalsWinnerWins()
    {
        TournamentData tournament = NewTournament(1);
        tournament.CheckForEnd();
        for (int round = 0; round < 3; round++)
        {
            PlayUserMatch(tournament.CurrentRoundData.CurrentMatchData, tournament.EndCurrentMatch, tournament.CheckForEnd, round < 2);
        }

        List<CompetitionRoundData> rounds = tournament.competitionData.roundDataList;
        Assert.True(tournament.HasEnded);
        Assert.Equal(new[] { 4, 2, 1 }, rounds.Select(r => r.matchDataList.Count));
        Assert.All(Matches(tournament.competitionData), m => Assert.True(m.played && m.homeTeamNumGoals != m.awayTeamNumGoals));
        for (int r = 1; r < rounds.Count; r++)
        {
            Assert.Equal(rounds[r - 1].matchDataList.Select(tournament.RetrieveMatchWinner),
                rounds[r].matchDataList.SelectMany(m => new[] { m.homeTeamData, m.awayTeamData }));
        }
        Assert.Same(tournament.RetrieveMatchWinner(rounds[2].matchDataList[0]), tournament.Winner);
        Assert.False(tournament.Winner.IsUser);
    }

    [Fact]
    public void RetrieveUserMatchDataKeepsTheBestScorePerDifficultyAndOrsTheSideQuests()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        const string matchId = "nationalCupGroupRound1";
        Match match = new Match { matchConfig = new MatchConfig(GameMode.SevenASide) };
        match.p1Team = new Team(match, null, TeamConfigDatabase.RetrieveTeamConfig(TeamId.Adachi));
        match.p2Team = new Team(match, null, TeamConfigDatabase.RetrieveTeamConfig(TeamId.Itabashi));
        match.p1Team.opponentTeam = match.p2Team;
        match.p2Team.opponentTeam = match.p1Team;
        Player scorer = new UnityEngine.GameObject("Scorer").AddComponent<Player>();
        scorer.playerConfig = TeamConfigDatabase.RetrieveTeamPlayerList(match.p1Team.teamConfig, TournamentId.NationalCup)[0];
        match.p1Team.AddGoal(scorer, AbilityDatabase.RetrieveAbilityData("shoot"), match);
        List<SideQuestData> sideQuests = SideQuestDatabase.RetrieveSideQuestDataList(matchId);

        UserMatchData Stored(bool played, int userScore, int opponentScore, bool easy, bool hard, params bool[] sideQuests)
        {
            return new UserMatchData(matchId, 0) { played = played, userScore = userScore, opponentScore = opponentScore, easyMode = easy, hardMode = hard,
                sideQuestComplete = sideQuests.Length > 0 ? sideQuests : new bool[3] };
        }

        // Normal (the default setting) now, 1-0: a win, fewer than 2 goals, toxicPass not used.
        UserMatchData betterBefore = match.RetrieveUserMatchData(Stored(true, 3, 0, false, false, false, false, true), sideQuests);
        UserMatchData firstTime = match.RetrieveUserMatchData(Stored(false, 0, 0, false, false), sideQuests);
        UserMatchData easierBefore = match.RetrieveUserMatchData(Stored(true, 4, 0, true, false), sideQuests);
        UserMatchData harderBefore = match.RetrieveUserMatchData(Stored(true, 1, 1, false, true), sideQuests);

        Assert.True(betterBefore.won && betterBefore.played);
        Assert.Equal((3, 0), (betterBefore.userScore, betterBefore.opponentScore));
        Assert.Equal(new[] { true, false, true }, betterBefore.sideQuestComplete);
        Assert.Equal((1, 0, false, false), (firstTime.userScore, firstTime.opponentScore, firstTime.easyMode, firstTime.hardMode));
        Assert.Equal(new[] { true, false, false }, firstTime.sideQuestComplete);
        Assert.Equal((1, 0, false), (easierBefore.userScore, easierBefore.opponentScore, easierBefore.easyMode));
        Assert.Equal((1, 1, true), (harderBefore.userScore, harderBefore.opponentScore, harderBefore.hardMode));
    }
}
