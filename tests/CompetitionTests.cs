/*
 * Exercises leagues and tournaments in two ways. Some tests call LeagueData and TournamentData
 * directly to check scheduling, scoring, table order, knockout progress and storage round trips.
 * Others go through the menus: StartOnMainMenu boots, fills UIMenuDatabase with prefab instances
 * built by Prefabs, and lets App show the main menu. Click and Animated then drive the UI, each
 * advancing one frame with Host.Frame so the effect is applied before the next lookup, and Shown
 * finds the live menu by its "(Clone)" name suffix. Each test begins with GameBoot.Fresh, and
 * later reboots inside a test call Boot alone, so they load what the test saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CompetitionTests
{
    /// <summary>Draws the teams as LeagueCreateMenu_TeamList does: the first numPlayers are P1.., the rest CPU.</summary>
    static List<CompetitionTeamData> Teams(int numTeams, int numPlayers)
    {
        // RetrieveRandomTeamIdList gives numTeams ids. Index i below numPlayers maps to
        // RetrieveUserIdByIndex(i), so with numPlayers 1 only the first team is a user and every
        // other team is UserId.CPU.
        return TeamConfigDatabase.RetrieveRandomTeamIdList(numTeams, GameMode.SevenASide).Select((id, i) => new CompetitionTeamData(
            TeamConfigDatabase.RetrieveTeamConfig(id), i >= numPlayers ? UserId.CPU : UserId.RetrieveUserIdByIndex(i))).ToList();
    }

    static LeagueData NewLeague(int numTeams, int numPlayers)
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        // Booting fresh first means the league starts from empty storage; LeagueData02 is the id
        // that the storage test later stores, reloads and deletes.
        return new LeagueData("LeagueData02", "LEAGUE 02", GameMode.SevenASide, Teams(numTeams, numPlayers).ConvertAll(t => new LeagueTeamData(t)));
    }

    static TournamentData NewTournament(int numPlayers)
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        // The tournament is built from Teams(8, ...), which gives the three knockout rounds of 4,
        // 2 and 1 matches asserted later.
        return new TournamentData("TournamentData01", "TOURNAMENT 01", GameMode.SevenASide, Teams(8, numPlayers).ConvertAll(t => new TournamentTeamData(t)));
    }

    /// <summary>Ends the current (user) match as EndMatchState does, the user winning (or losing) 1-0.</summary>
    static void PlayUserMatch(CompetitionMatchData match, System.Action<int, int> endCurrentMatch, System.Action checkForEnd, bool userWins = true)
    {
        // The assert fails on an AI match, so callers must run checkForEnd first to move past AI
        // matches to the user's.
        Assert.False(match.IsAIMatch);
        // Chooses the score from the user's side. If the user is away and should win, the
        // condition is false, so the result is 0-1 and the user still scores the goal.
        if (match.homeTeamData.IsUser == userWins) endCurrentMatch(1, 0); else endCurrentMatch(0, 1);
        // checkForEnd runs after each result so the competition can move on to its next user match
        // or report HasEnded before the caller looks again.
        checkForEnd();
    }

    static IEnumerable<CompetitionMatchData> Matches(CompetitionData competition)
    {
        // Flattens every round's matches, in round order and then match order.
        return competition.roundDataList.SelectMany(r => r.matchDataList);
    }

    static T Shown<T>() where T : Component
    {
        // Instances made from prefabs at runtime carry the "(Clone)" suffix. This returns the last
        // such object FindObjectsOfType lists, or null when none exists.
        return Object.FindObjectsOfType<T>().LastOrDefault(menu => menu.gameObject.name.EndsWith("(Clone)"));
    }

    /// <summary>Parts a prefab holds in arrays: count children, each with its component and inspector fields.</summary>
    static T[] Parts<T>(Component parent, int count) where T : Component
    {
        // Each part is a new GameObject parented under the prefab, given a T by Prefabs.Add and
        // filled by Prefabs.Fill, so a menu indexing the array finds count live entries.
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject part = new GameObject(typeof(T).Name + i);
            part.transform.SetParent(parent.transform);
            Component component = Prefabs.Add(part, typeof(T));
            Prefabs.Fill(component, 1);
            return (T)component;
        }).ToArray();
    }

    static void Animated(Component handler, string animationName)
    {
        // Sends the animationEnded message a handler receives when a clip finishes, then runs a
        // frame so reactions to it are applied.
        handler.gameObject.SendMessage("animationEnded", animationName);
        Host.Frame();
    }

    static void Click(UIButton button)
    {
        // Invokes the Unity Button's onClick listeners directly rather than through input, then
        // runs a frame.
        button.button.onClick.Invoke();
        Host.Frame();
    }

    static GameObject CreateMenu<T>() where T : CompetitionCreateMenu
    {
        T create = Prefabs.Make<T>();
        // The team list and the team selector create their rows and buttons from these prefabs.
        // The list also needs a content transform under its scroll rect to parent them.
        create.teamList.teamItemPrefab = Prefabs.Make<LeagueCreateMenu_TeamItem>().gameObject;
        GameObject content = new GameObject("Content");
        content.transform.SetParent(create.teamList.scrollRect.transform);
        create.teamList.scrollRect.content = (RectTransform)content.transform;
        create.selectTeam.teamButtonPrefab = Prefabs.Make<PreQuickMatchMenu_TeamButton>().gameObject;
        // Adding CustomAnimationHandler to selectTeam lets Animated finish its Show and Hide clips
        // later.
        Prefabs.Add(create.selectTeam.gameObject, typeof(CustomAnimationHandler));
        return create.gameObject;
    }

    /// <summary>Boots (on what is saved so far unless fresh) with the Main scene's menu prefabs, as its UIMenuDatabase holds them; App shows the main menu.</summary>
    static MainMenu StartOnMainMenu(bool fresh = true)
    {
        if (fresh) GameBoot.Fresh();
        GameBoot.Boot();
        UIMenuDatabase database = UIMenuDatabase.Instance;
        // DontDestroyOnLoad keeps the database alive across the scene changes the menu tests
        // cause, from Main to Game and back.
        Object.DontDestroyOnLoad(database);
        database.mainMenuPrefab = Prefabs.Make<MainMenu>().gameObject;
        database.arcadeModeMenuPrefab = Prefabs.Make<ArcadeModeMenu>().gameObject;
        LoadCompetitionMenu load = Prefabs.Make<LoadCompetitionMenu>();
        // Three load slots are created, each button with eight emblem items; the tests use slots 0
        // and 1.
        load.loadGameSlots = Parts<LoadGameSlot>(load, 3);
        foreach (LoadGameSlot slot in load.loadGameSlots) slot.LoadButton.competitionEmblemItems = Parts<CompetitionEmblemItem>(slot.LoadButton, 8);
        database.loadCompetitionMenuPrefab = load.gameObject;
        database.checkMenuPrefab = Prefabs.Make<CheckMenu>().gameObject;
        database.okMenuPrefab = Prefabs.Make<OkMenu>().gameObject;
        database.leagueCreateMenuPrefab = CreateMenu<LeagueCreateMenu>();
        database.leagueMenuPrefab = Prefabs.Make<LeagueMenu>().gameObject;
        database.leagueNextMatchMenuPrefab = Prefabs.Make<LeagueNextMatchMenu>().gameObject;
        database.tournamentCreateMenuPrefab = CreateMenu<TournamentCreateMenu>();
        database.tournamentMenuPrefab = Prefabs.Make<TournamentMenu>().gameObject;
        TournamentDrawMenu draw = Prefabs.Make<TournamentDrawMenu>();
        // Three round labels and three match containers are created, one per knockout round of an
        // eight-team draw. Each container gets four rows, enough for the four first-round matches.
        draw.roundLabels = Parts<Text>(draw, 3);
        draw.roundMatchContainers = Parts<CompetitionMatchContainer>(draw, 3);
        foreach (CompetitionMatchContainer round in draw.roundMatchContainers)
        {
            round.homeTeamLabels = Parts<Text>(round, 4);
            round.awayTeamLabels = Parts<Text>(round, 4);
            round.scoreLabels = Parts<Text>(round, 4);
        }
        database.tournamentDrawMenuPrefab = draw.gameObject;
        database.tournamentNextMatchMenuPrefab = Prefabs.Make<TournamentNextMatchMenu>().gameObject;
        // Reading App.Instance creates the App. The frame after it lets the App show the main
        // menu, which Shown then returns.
        _ = App.Instance;
        Host.Frame();
        return Shown<MainMenu>();
    }

    /// <summary>Plays the next user match from the tournament menu to its end: the user's team scores a goal in the last turn of
    /// extra time (or a converted kick of the shoot-out that follows a draw), or the opponent does.</summary>
    static void PlayNextUserMatch(bool userWins, bool onPKs)
    {
        Click(Shown<TournamentMenu>().nextMatchButton);
        Click(Shown<TournamentNextMatchMenu>().playButton);
        Game game = MatchTests.Scene();
        Match match = game.match;
        // The end state forced below assumes the match allows both extra time and a penalty
        // shoot-out.
        Assert.True(match.matchConfig.useExtraTime && match.matchConfig.usePK);
        Team user = match.matchConfig.p1TeamControlerMode == TeamMode.User ? match.p1Team : match.p2Team;
        Team scorer = userWins ? user : user.opponentTeam;
        (match.currentHalf, match.onExtraTime, match.onPKShootOut) = (2, true, onPKs);
        // One goal by the chosen side decides the match: a shoot-out goal when onPKs is set,
        // otherwise a normal goal. Either way the other side has none.
        if (onPKs) scorer.AddPKGoal(scorer.FieldPlayerList[0], AbilityDatabase.RetrieveAbilityData("shoot"));
        else scorer.AddGoal(scorer.FieldPlayerList[0], AbilityDatabase.RetrieveAbilityData("shoot"), match);
        // Setting time to turnTime uses up the turn. Together with the second half and extra time
        // set above, the dispatched turn end then closes the match.
        match.time = match.matchConfig.turnTime;
        MessageBus.instance.DispatchUserTurnEnded();
        // The turn overlay, then the win/lose overlay, must each finish before the full-time
        // overlay's continue button is pressed; the test then expects the Main scene again.
        Animated(Shown<PlayerTurnOverlay>(), null);
        Animated(Shown<WinLoseOverlay>(), null);
        Shown<FullTimeOverlay>().continueButton.onButtonClick();
        Host.Frame();
    }

    [Fact]
    public void ANewLeagueOf4Or6TeamsHasEveryPairMeetOnce()
    {
        // Checks a round-robin for 4 and 6 teams: n-1 rounds, each team once per round, and each
        // of the n(n-1)/2 pairings (6 or 15) played exactly once.
        foreach (int numTeams in new[] { 4, 6 })
        {
            LeagueData league = NewLeague(numTeams, numTeams);
            var ids = league.teamDataList.Select(t => t.teamData.teamConfig.id).OrderBy(id => id);

            Assert.Equal(numTeams - 1, league.competitionData.roundDataList.Count);
            Assert.All(league.competitionData.roundDataList, r => Assert.Equal(ids,
                r.matchDataList.SelectMany(m => new[] { m.homeTeamData.teamConfig.id, m.awayTeamData.teamConfig.id }).OrderBy(id => id)));
            // Each pairing is keyed by its sorted ids, so home and away order doesn't count. An
            // equal Count and Distinct Count then means no pairing repeats.
            var pairs = Matches(league.competitionData).Select(m => string.Join("|", new[] { m.homeTeamData.teamConfig.id, m.awayTeamData.teamConfig.id }.OrderBy(id => id)));
            Assert.Equal(numTeams * (numTeams - 1) / 2, pairs.Distinct().Count());
            Assert.Equal(pairs.Count(), pairs.Distinct().Count());
        }
    }

    [Fact]
    public void EndCurrentMatchRecordsTheUserScoreAndGives3PointsForAWin1ForADraw0ForALoss()
    {
        LeagueData league = NewLeague(4, 4);
        // With 4 teams, round 0 has two matches. Ending both moves CurrentRoundIndex to 1, as the
        // last assert expects.
        CompetitionMatchData win = league.CurrentRoundData.CurrentMatchData;
        league.EndCurrentMatch(3, 1);
        CompetitionMatchData draw = league.CurrentRoundData.CurrentMatchData;
        league.EndCurrentMatch(2, 2);

        Assert.True(win.played && draw.played);
        Assert.Equal((3, 1), (win.HomeTeamNumGoals, win.AwayTeamNumGoals));
        var teams = new[] { win.homeTeamData, win.awayTeamData, draw.homeTeamData, draw.awayTeamData }.Select(t => league.RetrieveTeamData(t.teamConfig.id)).ToList();
        // The 3-1 winner has 3 points, 1 win, 3 goals for and a difference of +2. The loser has 0
        // points and -2. Each side of the 2-2 draw has 1 point and 2 goals against.
        Assert.Equal((3, 1, 3, 2), (teams[0].points, teams[0].wins, teams[0].goalsFor, teams[0].goalsDifference));
        Assert.Equal((0, 1, -2), (teams[1].points, teams[1].losses, teams[1].goalsDifference));
        Assert.All(teams.GetRange(2, 2), t => Assert.Equal((1, 1, 2), (t.points, t.draws, t.goalsAgainst)));
        Assert.Equal(1, league.CurrentRoundIndex);
    }

    [Fact]
    public void AIOnlyMatchesArePlayedByTheSimulationUpToTheNextUserMatch()
    {
        LeagueData league = NewLeague(4, 1);
        // Only the first team is a user, so with 4 teams there are 3 rounds and 3 user matches.
        // Three user wins give 3 * 3 = 9 points.
        league.CheckForEnd();
        for (int i = 0; i < 3 && !league.HasEnded; i++)
        {
            PlayUserMatch(league.CurrentRoundData.CurrentMatchData, league.EndCurrentMatch, league.CheckForEnd);
        }

        Assert.True(league.HasEnded);
        Assert.All(Matches(league.competitionData), m => Assert.True(m.played));
        // Every simulated score lies between 0 and the scoring team's competitionMaxScore.
        Assert.All(Matches(league.competitionData).Where(m => m.IsAIMatch), m => Assert.True(m.homeTeamNumGoals <= m.homeTeamData.teamConfig.competitionMaxScore
            && m.awayTeamNumGoals <= m.awayTeamData.teamConfig.competitionMaxScore && m.homeTeamNumGoals >= 0 && m.awayTeamNumGoals >= 0));
        Assert.Equal(3 * 3, league.RetrieveTeamData(league.teamDataList.Single(t => t.teamData.IsUser).teamData.teamConfig.id).points);
    }

    [Fact]
    public void TheTableOrdersByPointsThenGoalDifferenceAndTheLeagueEndsWithItsWinner()
    {
        LeagueData league = NewLeague(4, 4);
        // Maps each team id to its original list position, so results can be read from the goals
        // table whichever side is home.
        var index = league.teamDataList.Select((t, i) => (t.teamData.teamConfig.id, i)).ToDictionary(p => p.id, p => p.i);
        // goals[i, j]: goals team i scores against team j. Team 0 wins all; 1, 2 and 3 end level on 3 points with GD +1, -3, -1.
        int[,] goals = { { 0, 1, 1, 1 }, { 0, 0, 3, 0 }, { 0, 0, 0, 1 }, { 0, 1, 0, 0 } };
        while (!league.HasEnded)
        {
            CompetitionMatchData match = league.CurrentRoundData.CurrentMatchData;
            int home = index[match.homeTeamData.teamConfig.id], away = index[match.awayTeamData.teamConfig.id];
            // Both scores come from the table. For example, team 1 at home to team 2 gets
            // goals[1,2] = 3 and goals[2,1] = 0, a 3-0 win.
            league.EndCurrentMatch(goals[home, away], goals[away, home]);
            league.CheckForEnd();
        }

        CompetitionTeamData winner = league.Winner;
        var table = league.teamDataList.Select(t => index[t.teamData.teamConfig.id]);
        // teamDataList is in table order after the league: team 0 on 9 points, then the 3-point
        // teams by goal difference, 1 (+1), 3 (-1) and 2 (-3).
        Assert.Equal(new[] { 0, 1, 3, 2 }, table);
        Assert.Equal(new[] { 9, 3, 3, 3 }, league.teamDataList.Select(t => t.points));
        // The winner is the team at the top of the sorted table.
        Assert.Same(league.teamDataList[0].teamData, winner);
    }

    [Fact]
    public void ALeagueStoredReloadsEqualAfterAFreshBootAndCanBeDeleted()
    {
        // One match is played before storing, so the saved JSON holds a state beyond the start.
        // Comparing the JSON after a plain Boot checks that the reload matches it exactly.
        LeagueData league = NewLeague(6, 1);
        league.CheckForEnd();
        league.EndCurrentMatch(2, 1);
        league.CheckForEnd();
        Singleton<LeagueDataManager>.Instance.StoreLeagueData(league);
        string leagueJson = LeagueData.ParseLeagueDataToJson(league);

        GameBoot.Boot();

        Assert.Equal(leagueJson, LeagueData.ParseLeagueDataToJson(Singleton<LeagueDataManager>.Instance.RetrieveLeagueData("LeagueData02")));
        // Only the stored id exists after the reload; LeagueData01 was never written.
        Assert.False(Singleton<LeagueDataManager>.Instance.HasLeagueData("LeagueData01"));

        Singleton<LeagueDataManager>.Instance.DeleteLeagueData("LeagueData02");
        GameBoot.Boot();

        Assert.False(Singleton<LeagueDataManager>.Instance.HasLeagueData("LeagueData02"));
    }

    [Fact]
    public void ATournamentOf8TeamsPlays3KnockoutRoundsWinnersGoOnAndTheFinalsWinnerWins()
    {
        // One user team wins the first two rounds and loses the final, so the winner must be a CPU
        // team.
        TournamentData tournament = NewTournament(1);
        tournament.CheckForEnd();
        for (int round = 0; round < 3; round++)
        {
            PlayUserMatch(tournament.CurrentRoundData.CurrentMatchData, tournament.EndCurrentMatch, tournament.CheckForEnd, round < 2);
        }

        List<CompetitionRoundData> rounds = tournament.competitionData.roundDataList;
        Assert.True(tournament.HasEnded);
        Assert.Equal(new[] { 4, 2, 1 }, rounds.Select(r => r.matchDataList.Count));
        // No knockout match is left level.
        Assert.All(Matches(tournament.competitionData), m => Assert.True(m.played && m.homeTeamNumGoals != m.awayTeamNumGoals));
        for (int r = 1; r < rounds.Count; r++)
        {
            // The entrants of round r are the winners of round r-1, in match order, home then
            // away.
            Assert.Equal(rounds[r - 1].matchDataList.Select(tournament.RetrieveMatchWinner),
                rounds[r].matchDataList.SelectMany(m => new[] { m.homeTeamData, m.awayTeamData }));
        }
        Assert.Same(tournament.RetrieveMatchWinner(rounds[2].matchDataList[0]), tournament.Winner);
        Assert.False(tournament.Winner.IsUser);
    }

    [Fact]
    public void ALeagueOf2PlayersWithAChosenTeamOffersAUserMatchOfTheChosenLengthFirst()
    {
        Click(StartOnMainMenu().arcadeModeButton);
        Click(Shown<ArcadeModeMenu>().playLeagueButton);
        Click(Shown<LoadCompetitionMenu>().loadGameSlots[0].LoadButton);
        LeagueCreateMenu create = Shown<LeagueCreateMenu>();
        // Each item is clicked once to step its value; the asserts below expect two players and a
        // duration of 20.
        Click(create.numPlayersItem);
        Click(create.durationItem);
        LeagueCreateMenu_TeamItem[] items = Object.FindObjectsOfType<LeagueCreateMenu_TeamItem>().Where(i => i.gameObject.name.EndsWith("(Clone)")).ToArray();
        // P2 takes the team that a CPU row currently shows. The selector lists names in upper
        // case, hence ToUpper in the comparison.
        string picked = items.First(i => i.userIdLabel.text == UserId.CPU).teamNameLabel.text;
        Click(items.Single(i => i.userIdLabel.text == UserId.P2));
        // The team button is only clicked after selectTeam's Show clip ends, and the selector
        // closes when the Hide clip ends.
        Animated(create.selectTeam, "Show");
        Click(Object.FindObjectsOfType<PreQuickMatchMenu_TeamButton>().Single(b => b.gameObject.name.EndsWith("(Clone)") && b.Text == picked));
        Animated(create.selectTeam, "Hide");
        Click(create.playButton);

        LeagueData league = LeagueDataManager.Instance.RetrieveLeagueData("LeagueData01");
        Assert.Equal(picked, league.teamDataList.Single(t => t.teamData.userId == UserId.P2).teamData.teamConfig.name.ToUpper());
        // The eight teams stay distinct even though P2 took a name that a CPU row showed.
        Assert.Equal(8, league.teamDataList.Select(t => t.teamData.teamConfig.id).Distinct().Count());
        Click(Shown<LeagueMenu>().nextMatchButton);
        Click(Shown<LeagueNextMatchMenu>().playButton);
        MatchConfig config = MatchManager.instance.currentMatch.matchConfig;
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal((20, MetaGameMode.League, false), (config.duration, config.metaGameMode, config.useExtraTime));
        Assert.Contains(TeamMode.User, new[] { config.p1TeamControlerMode, config.p2TeamControlerMode });
        // Every match earlier in the current round is an AI match that has already been played.
        Assert.All(league.CurrentRoundData.matchDataList.Take(league.CurrentRoundData.currentMatchIndex), m => Assert.True(m.played && m.IsAIMatch));
    }

    [Fact]
    public void ThePadsBackButtonWhileTheTeamListPlaysItsShowClipLeavesItOpenAndABackPressAfterItClosesIt()
    {
        Click(StartOnMainMenu().arcadeModeButton);
        Click(Shown<ArcadeModeMenu>().playLeagueButton);
        Click(Shown<LoadCompetitionMenu>().loadGameSlots[0].LoadButton);
        LeagueCreateMenu create = Shown<LeagueCreateMenu>();
        // With a pad name set, Joystick1Button1 is read as the pad's back button.
        Input.SetJoystickNames("Xbox Controller");
        Click(Object.FindObjectsOfType<LeagueCreateMenu_TeamItem>().First(i => i.gameObject.name.EndsWith("(Clone)")));
        // This first back press happens while the Show clip is still running, so the selector
        // stays open and the play button stays inactive.
        StoryModeTests.Press(KeyCode.Joystick1Button1);
        Animated(create.selectTeam, "Show");
        Assert.True(create.selectTeam.gameObject.activeInHierarchy);
        Assert.False(create.playButton.isActive);

        // A second press after Show has ended closes the selector, and the end of Hide makes the
        // play button active again.
        StoryModeTests.Press(KeyCode.Joystick1Button1);
        Animated(create.selectTeam, "Hide");
        Assert.False(create.selectTeam.gameObject.activeInHierarchy);
        Assert.True(create.playButton.isActive);
    }

    [Fact]
    public void ATournamentWonOnPKsGoesOnToTheNextRoundEndsWithItsWinnerAndIsKeptAfterANewBootUntilDeleted()
    {
        Click(StartOnMainMenu().arcadeModeButton);
        Click(Shown<ArcadeModeMenu>().playTournamentButton);
        // Slot 1 leads to TournamentData02, the id retrieved next.
        Click(Shown<LoadCompetitionMenu>().loadGameSlots[1].LoadButton);
        Click(Shown<TournamentCreateMenu>().playButton);
        TournamentData tournament = TournamentDataManager.Instance.RetrieveTournamentData("TournamentData02");
        CompetitionMatchData first = tournament.CurrentRoundData.CurrentMatchData;
        Assert.False(first.IsAIMatch);

        PlayNextUserMatch(true, true);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.NotNull(Shown<TournamentMenu>());
        Assert.True(first.played);
        // Scores are read as (opponent, user): the shoot-out win is recorded as 1-0 to the user.
        Assert.Equal((0, 1), first.homeTeamData.IsUser ? (first.awayTeamNumGoals, first.homeTeamNumGoals) : (first.homeTeamNumGoals, first.awayTeamNumGoals));
        List<CompetitionRoundData> rounds = tournament.competitionData.roundDataList;
        Assert.Equal(rounds[0].matchDataList.Select(tournament.RetrieveMatchWinner), rounds[1].matchDataList.SelectMany(m => new[] { m.homeTeamData, m.awayTeamData }));
        Assert.Contains(rounds[1].matchDataList, m => m.homeTeamData.IsUser || m.awayTeamData.IsUser);
        Click(Shown<TournamentMenu>().drawButton);
        TournamentDrawMenu draw = Shown<TournamentDrawMenu>();
        Assert.Equal(LocalisationManager.Retrieve("semiFinal").ToUpper(), draw.roundLabels[1].text);
        Assert.Equal(rounds[0].matchDataList.Select(m => m.homeTeamNumGoals + " - " + m.awayTeamNumGoals), draw.roundMatchContainers[0].scoreLabels.Select(l => l.text));
        // The semi-final round has two matches, so only its first two rows are shown and rows 2
        // and 3 stay hidden.
        Assert.Equal(new[] { true, true, false, false }, draw.roundMatchContainers[1].homeTeamLabels.Select(l => l.gameObject.activeSelf));
        Click(draw.backButton);

        // The user then loses in normal time, and the tournament must have ended, with its winner
        // shown in an OkMenu.
        PlayNextUserMatch(false, false);
        Assert.True(tournament.HasEnded);
        Click(Shown<TournamentMenu>().nextMatchButton);
        Assert.Equal((LocalisationManager.Retrieve("winner") + ": " + tournament.Winner.teamConfig.name).ToUpper(), Shown<OkMenu>().label.text);

        // StartOnMainMenu(false) reboots without wiping storage, so the kept tournament must load
        // equal and show its name in slot 1.
        Click(StartOnMainMenu(false).arcadeModeButton);
        Click(Shown<ArcadeModeMenu>().playTournamentButton);
        LoadGameSlot slot = Shown<LoadCompetitionMenu>().loadGameSlots[1];
        Assert.Equal(TournamentData.ParseTournamentDataToJson(tournament), TournamentData.ParseTournamentDataToJson(TournamentDataManager.Instance.RetrieveTournamentData("TournamentData02")));
        Assert.Equal(tournament.competitionData.name, slot.LoadButton.competitionNameLabel.text);
        // Deleting needs the CheckMenu confirmation; after another reboot the tournament is gone.
        Click(slot.DeleteButton);
        Click(Shown<CheckMenu>().yesButton);
        StartOnMainMenu(false);
        Assert.False(TournamentDataManager.Instance.HasTournamentData("TournamentData02"));
    }

    [Fact]
    public void RetrieveUserMatchDataKeepsTheBestScorePerDifficultyAndOrsTheSideQuests()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        const string matchId = "nationalCupGroupRound1";
        // Builds a minimal match by hand: two teams set as each other's opponent and a single p1
        // goal, so the current result is a 1-0 user win.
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
            // Without explicit flags, the stored record gets three incomplete side quests.
            return new UserMatchData(matchId, 0) { played = played, userScore = userScore, opponentScore = opponentScore, easyMode = easy, hardMode = hard,
                sideQuestComplete = sideQuests.Length > 0 ? sideQuests : new bool[3] };
        }

        // Normal (the default setting) now, 1-0: a win, fewer than 2 goals, toxicPass not used.
        UserMatchData betterBefore = match.RetrieveUserMatchData(Stored(true, 3, 0, false, false, false, false, true), sideQuests);
        // Each stored record is merged with this 1-0 on Normal. A first play takes 1-0, an Easy
        // 4-0 gives way to the Normal 1-0, and a Hard 1-1 is kept over the Normal result.
        UserMatchData firstTime = match.RetrieveUserMatchData(Stored(false, 0, 0, false, false), sideQuests);
        UserMatchData easierBefore = match.RetrieveUserMatchData(Stored(true, 4, 0, true, false), sideQuests);
        UserMatchData harderBefore = match.RetrieveUserMatchData(Stored(true, 1, 1, false, true), sideQuests);

        Assert.True(betterBefore.won && betterBefore.played);
        Assert.Equal((3, 0), (betterBefore.userScore, betterBefore.opponentScore));
        // Side quests are or-ed: stored false, false, true with this match's true, false, false
        // gives true, false, true.
        Assert.Equal(new[] { true, false, true }, betterBefore.sideQuestComplete);
        Assert.Equal((1, 0, false, false), (firstTime.userScore, firstTime.opponentScore, firstTime.easyMode, firstTime.hardMode));
        Assert.Equal(new[] { true, false, false }, firstTime.sideQuestComplete);
        Assert.Equal((1, 0, false), (easierBefore.userScore, easierBefore.opponentScore, easierBefore.easyMode));
        Assert.Equal((1, 1, true), (harderBefore.userScore, harderBefore.opponentScore, harderBefore.hardMode));
    }
}
