/*
 * Tests the team AI on positions built by ActionTests.Kickoff. A test places players, runs one
 * team's AI job on its own thread until the job finishes, and checks the returned actions against
 * the board's own rules for reach, passing lines, shoot squares, tackles and offside. Some tests
 * then execute the best-scored action and step frames until its effect shows. The board and game
 * come from ActionTests' static fields, so each test calls Kickoff or MatchTests.Start before
 * using them. The last test causes a foul at the end of a half and another in the next half, then
 * counts the card overlays.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class AITests
{
    /// <summary>
    /// Reads the board that the latest ActionTests.Kickoff built; each Kickoff call replaces it, so
    /// it only belongs to the current test after that test has called Kickoff.
    /// </summary>
    static Board board { get { return ActionTests.board; } }

    /// <summary>Runs the AI job of a team on its own thread, as AIMoveExecuter.ExecuteMove starts it, and returns the scored actions.</summary>
    static List<AIAction> Think(Team team)
    {
        AIMoveExecuterJob job = new AIMoveExecuterJob(new AIMoveExecuter((TeamAIController)team.teamController, ActionTests.game, board, team));
        job.Start();
        // Waits up to 10000 ms for the job; if the thread has not finished by then, the assertion
        // fails the test instead of letting it hang.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => job.IsDone, 10000));
        // Every action the job returns must carry a positive score.
        Assert.All(job.aiMoveList, a => Assert.True(a.score > 0));
        return job.aiMoveList;
    }

    static bool CanRunTo(MoveAction move)
    {
        // These are the squares within the player's MoveNumSquares; the path search below is
        // limited to them.
        List<SquareIndex> reach = board.RetrieveIndexListInRadius(move.player.index, move.player.MoveNumSquares, false, true);
        // A teleport needs no path; any other move counts as legal only when the path found inside
        // that reach ends on its target square.
        return move.isTeleport || PathFinder.FindPath(move.player.index, move.moveToIndex, board, reach).LastOrDefault() == move.moveToIndex;
    }

    [Fact]
    public void WithALooseBallTheClosestPlayerRunsOntoItAndTakesIt()
    {
        Match match = ActionTests.Kickoff();
        // Hayato of the second team gets the ball on 7,2 and passes it to 5,2, so that afterwards
        // neither team holds it, as the assertion below checks.
        Player passer = ActionTests.Place(ActionTests.At(match.p2Team, "Hayato"), 7, 2, true);
        bool passEnded = false;
        board.ball.OnPassEnded += (success, turnOver, offside) => passEnded = true;
        passer.RemoveBall();
        board.ball.Pass(AbilityDatabase.RetrieveAbilityData("pass"), 50, passer, passer.index, new SquareIndex(5, 2));
        // Steps at most 600 frames and stops as soon as OnPassEnded has fired.
        for (int frame = 0; frame < 600 && !passEnded; frame++) UnityEngine.Host.Frame();
        Assert.False(match.p1Team.hasTheBall || match.p2Team.hasTheBall);

        List<AIAction> actions = Think(match.p1Team);
        Assert.NotEmpty(actions);
        // With the ball loose, every action of the first team must be a move the player can
        // actually run.
        Assert.All(actions, a => Assert.True(a is MoveAction && CanRunTo((MoveAction)a)));
        MoveAction best = (MoveAction)actions.OrderByDescending(a => a.score).First();
        Assert.Equal(board.ball.Index, best.moveToIndex);
        // No field player of the team may be strictly nearer the ball, by the board's heuristic
        // distance, than the player the best move sends; a tie is allowed.
        Assert.DoesNotContain(match.p1Team.FieldPlayerList, p => board.RetrieveHeuristicIndexDistance(p.index, board.ball.Index) < board.RetrieveHeuristicIndexDistance(best.player.index, board.ball.Index));

        TeamAIController ai = (TeamAIController)match.p1Team.teamController;
        ai.isPaused = true;
        int moves = best.player.numMoves;
        best.Execute(ai);
        // A finished move lowers numMoves, so frames run until that count changes or 600 frames
        // pass; the mover must then hold the ball.
        for (int frame = 0; frame < 600 && best.player.numMoves == moves; frame++) UnityEngine.Host.Frame();
        Assert.Same(best.player, match.p1Team.playerWithTheBall);
    }

    [Fact]
    public void TheCarriersTeamGetsOnlyLegalActionsAndShootsOnlyWhenTheShotCanScore()
    {
        Match match = ActionTests.Kickoff();
        Team team = match.p1Team;
        // Hiroshi holds the ball on 4,3, so the first team is the attacking side.
        Player carrier = ActionTests.Place(ActionTests.At(team, "Hiroshi"), 4, 3, true);
        List<AIAction> actions = Think(team);
        Assert.NotEmpty(actions);
        // Each kind of action has its own rule: moves by own players who can reach the square,
        // passes from the carrier to a teammate on a square the board allows within his pass
        // range, shots from the carrier at an active shoot square, dribbles past an opponent, and
        // any other action must be an ability of an own player.
        foreach (AIAction action in actions)
        {
            if (action is MoveAction move) Assert.True(team.isPlayerMine(move.player) && CanRunTo(move));
            else if (action is PassAction pass) Assert.True(pass.passer == carrier && team.isPlayerMine(pass.receiver) && board.CanPassToIndex(carrier.index, pass.passIndex, carrier.PassNumSquares));
            else if (action is ShootAction shot) Assert.True(shot.shooter == carrier && board.RetrieveShootActiveIndexList(false).Contains(shot.shootIndex));
            else if (action is DribbleAction dribble) Assert.True(dribble.dribbler == carrier && team.opponentTeam.isPlayerMine(dribble.tackler));
            else Assert.True(action is AIAbilityAction ability && team.isPlayerMine(ability.player));
        }

        // From 9,2 the carrier gets at least one shot, each aimed at a square that
        // RetrieveShootActiveIndexList(false) gives; from 2,2 the generator offers no shot at all.
        ActionTests.Place(carrier, 9, 2);
        List<AIAction> shots = AIMoveGenerator.GenerateShootActionList(board, team, AIAttackTactic_ShootCalculator.ShootAction);
        Assert.NotEmpty(shots);
        Assert.All(shots, s => Assert.Contains(((ShootAction)s).shootIndex, board.RetrieveShootActiveIndexList(false)));
        ActionTests.Place(carrier, 2, 2);
        Assert.Empty(AIMoveGenerator.GenerateShootActionList(board, team, AIAttackTactic_ShootCalculator.ShootAction));
    }

    [Fact]
    public void AgainstTheCarrierTheAdjacentPlayerMayTackleAndNobodyPassesOrShoots()
    {
        Match match = ActionTests.Kickoff();
        // Hayato carries the ball on 5,3, and Hiroshi of the first team stands beside him on 4,3.
        Player carrier = ActionTests.Place(ActionTests.At(match.p2Team, "Hayato"), 5, 3, true);
        Player tackler = ActionTests.Place(ActionTests.At(match.p1Team, "Hiroshi"), 4, 3);
        List<AIAction> actions = Think(match.p1Team);
        Assert.Contains(actions, a => a is TackleAction t && t.tackler == tackler && t.dribbler == carrier);
        // The defending team gets only moves, tackles and abilities, and every tackle it gets is
        // aimed at the carrier.
        Assert.All(actions, a => Assert.True(a is MoveAction || a is TackleAction || a is AIAbilityAction));
        Assert.All(actions.OfType<TackleAction>(), t => Assert.Same(carrier, t.dribbler));
    }

    [Fact]
    public void AnOffsidePlayerOfTheCarriersTeamFirstMovesOutOfOffside()
    {
        Match match = ActionTests.Kickoff();
        Team team = match.p1Team;
        Player carrier = ActionTests.Place(ActionTests.At(team, "Hiroshi"), 4, 3, true);
        // Three second-team players stand on column 7 and Naoki of the first team stands beyond
        // them on 8,5; the assertion below confirms that this square is offside from the carrier's
        // square.
        ActionTests.Place(ActionTests.At(match.p2Team, "Okura"), 7, 0);
        ActionTests.Place(ActionTests.At(match.p2Team, "Riku"), 7, 4);
        ActionTests.Place(ActionTests.At(match.p2Team, "Meiji"), 7, 6);
        Player offside = ActionTests.Place(ActionTests.At(team, "Naoki"), 8, 5);
        Assert.True(RuleManager.IsIndexOffside(board, team, carrier.index, offside.index));
        List<AIAction> actions = Think(team);
        Assert.NotEmpty(actions);
        // Every action must move that offside player, along a path he can run, to a square that is
        // not offside from the carrier.
        Assert.All(actions, a => Assert.True(a is MoveAction move && move.player == offside && CanRunTo(move) && !RuleManager.IsIndexOffside(board, team, carrier.index, move.moveToIndex)));
    }

    /// <summary>A player of one team fouls a player of the other, as a tackle that fouls tells its team's controller.</summary>
    internal static void Foul(Team by, Team on)
    {
        // Builds a yellow-card tackle result that names the last field player of each team as
        // tackler and as fouled player.
        TackleResult foul = new TackleResult(TackleResult.Result.YellowCard, by.FieldPlayerList.Last(), on.FieldPlayerList.Last(), null, null, AbilityDatabase.RetrieveAbilityData("tackle"), AbilityDatabase.RetrieveAbilityData("dribble"));
        // DispatchOnFoul is non-public, so it is looked up and invoked by reflection on the
        // fouling team's controller.
        typeof(TeamController).GetMethod("DispatchOnFoul", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(by.teamController, new object[] { foul });
    }

    [Fact]
    public void AfterAHalfEndsOnAFoulAFoulOfTheNextHalfShowsOneCardForOneFreeKick()
    {
        Game game = MatchTests.Start();
        Match match = game.match;
        // The first team's turn ends and the second team's turn begins.
        game.EndTurn();
        game.StartNextTurn(match.p2Team);
        // Setting the clock to the config's turn time makes this turn the last one of the half.
        match.time = match.matchConfig.turnTime;
        Foul(match.p2Team, match.p1Team); // the half's last turn ends on the card, the fouled team's free kick is never taken
        // The card overlay and the turn overlay are played through, the full-time overlay's
        // continue button is pressed, and one frame is stepped, after which the second half must
        // be running.
        MatchTests.Animated<FoulCardOverlay>();
        MatchTests.Animated<PlayerTurnOverlay>();
        MatchTests.Shown<FullTimeOverlay>().continueButton.onButtonClick();
        UnityEngine.Host.Frame();
        Assert.Equal(2, match.currentHalf);
        game.MoveToNextTurn();
        Foul(match.p1Team, match.p2Team);
        // After the first team fouls in the second half, exactly one card overlay whose name ends
        // with "(Clone)", the suffix Instantiate gives copies, may exist.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FoulCardOverlay>(), card => card.gameObject.name.EndsWith("(Clone)"));
    }
}
