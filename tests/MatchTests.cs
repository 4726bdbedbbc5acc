/*
 * Plays seven-a-side matches in Unity scenes built by hand. Start boots the game on an empty save
 * and fills a quick match between two fixed teams. Scene then sets every prefab the Game object
 * instantiates and wakes it. Tests advance time with Host.Frame and end overlay animations
 * themselves through Animated, which sends the message that an overlay's Animator event would
 * send. They press UI buttons by calling onButtonClick directly. Shown finds the overlay the game
 * has just cloned, and LastTurn and Continue move a match through half time, full time, extra time
 * and the shoot-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Prefabs.Make gets false only when T is Cursor and true for every other T; the types in
    /// beside are added next to T.
    /// </summary>
    static GameObject Prefab<T>(params Type[] beside) where T : Component
    {
        return Prefabs.Make<T>(typeof(T) != typeof(Cursor), beside).gameObject;
    }

    /// <summary>
    /// Only objects named with "(Clone)" count, so the prefab originals built by Scene are skipped;
    /// of several clones, the last one FindObjectsOfType returns is taken, and null is returned
    /// when there is none.
    /// </summary>
    internal static T Shown<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(menu => menu.gameObject.name.EndsWith("(Clone)"));
    }

    /// <summary>Ends the shown overlay's animation, as its Animator's event does.</summary>
    internal static void Animated<T>() where T : Component
    {
        // SendMessage calls animationEnded on every component of the overlay's object, and one
        // frame then runs so the follow-up happens before the caller's next assertion.
        Shown<T>().gameObject.SendMessage("animationEnded");
        Host.Frame();
    }

    /// <summary>Boots and fills the match the menus would, then opens the Game scene.</summary>
    internal static Game Start(string p1Mode = null)
    {
        // Every match test starts from a new save folder and a full boot, so no state carries over
        // from a previous test.
        GameBoot.Fresh();
        GameBoot.Boot();
        // Seven-a-side, two halves of duration 20: each half's clock starts at 20, and every turn
        // takes turnTime off it.
        Match match = new Match();
        match.matchConfig = new MatchConfig(GameMode.SevenASide);
        match.matchConfig.weather = Weather.Sunny;
        match.matchConfig.metaGameMode = MetaGameMode.QuickMatch;
        match.matchConfig.numHalves = 2;
        match.matchConfig.duration = 20;
        // p1 is AI unless a test passes TeamMode.User, which lets it end turns through the
        // scorecard and answer the keeper's save menu.
        match.matchConfig.p1TeamControlerMode = p1Mode ?? TeamMode.AI;
        match.matchConfig.p2TeamControlerMode = TeamMode.AI;
        match.matchConfig.p1TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Itabashi);
        match.matchConfig.p2TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Adachi);
        // Both teams play at their arcade level; MaxSP and the shot strengths used later read
        // teamConfig.level.
        foreach (TeamConfig config in new[] { match.matchConfig.p1TeamConfig, match.matchConfig.p2TeamConfig }) config.level = config.arcadeTeamLevel;
        // The match is placed on MatchManager before the scene wakes; the first test checks that
        // game.match is this same object.
        MatchManager.instance.currentMatch = match;
        return Scene();
    }

    /// <summary>Sets the prefabs the match scene instantiates and wakes the scene's Game, which shows the VS overlay.</summary>
    internal static Game Scene()
    {
        // Board squares are made from boardDatabase.boardSquarePrefab, which needs a BoardSquare
        // component for the board to build.
        BoardDatabase boardDatabase = Prefab<BoardDatabase>().GetComponent<BoardDatabase>();
        boardDatabase.boardSquarePrefab.AddComponent<BoardSquare>();
        EntityDatabase entities = Singleton<EntityDatabase>.Instance;
        entities.sevenASideBoardPrefab = Prefab<Board>();
        Board board = entities.sevenASideBoardPrefab.GetComponent<Board>();
        board.boardDatabase = boardDatabase;
        // Two goals are parented under the board prefab, so they are copied whenever the board is
        // instantiated.
        board.goals = new[] { Prefabs.Make<Goal>(), Prefabs.Make<Goal>() };
        foreach (Goal goal in board.goals) goal.transform.SetParent(board.transform);
        entities.cursorPrefab = Prefab<Cursor>();
        entities.dustFXPrefab = new GameObject("dust");
        entities.floatNumberPrefab = Prefab<FloatNumber>();
        // The ball prefab carries the Animator and AnimationHandler that the offside test reads
        // and ends by hand.
        EntityManager.Instance.ballPrefab = Prefab<Ball>(typeof(BallAnimator), typeof(Animator), typeof(AnimationHandler), typeof(RotateWithCamera));
        GameObject player = Prefab<Player>(typeof(RotateWithCamera));
        // The player's animation components live on a child named sprite; the tests reach the
        // player's Animator and AnimationHandler through playerAnimator, which is on this child.
        GameObject sprite = new GameObject("sprite");
        sprite.transform.SetParent(player.transform);
        foreach (Type type in new[] { typeof(Animator), typeof(AnimationHandler), typeof(TeleportAnimator), typeof(PlayerBuilder), typeof(PlayerAnimator) }) Prefabs.Fill(Prefabs.Add(sprite, type), 1);
        player.GetComponent<Player>().spriteBuilder = sprite.GetComponent<PlayerBuilder>();
        // Field players and goalkeepers are built from the one prefab.
        EntityManager.Instance.playerPrefab = EntityManager.Instance.gkPrefab = player;
        GameUIMenuDatabase menus = Singleton<GameUIMenuDatabase>.Instance;
        menus.scorecardPrefab = Prefab<Scorecard>();
        menus.playerActionMenuPrefab = Prefab<PlayerActionMenu>();
        GameObject abilityItem = Prefabs.Asset<ListBoxItem>(typeof(Button)).gameObject;
        // Every ActionAbilityMenu under the action menu prefab, inactive ones included, gets the
        // same list item prefab for its ability entries.
        foreach (ActionAbilityMenu part in menus.playerActionMenuPrefab.GetComponentsInChildren<ActionAbilityMenu>(true)) part.abilityItemPrefab = abilityItem;
        menus.turnOverlayPrefab = Prefab<PlayerTurnOverlay>(typeof(AnimationEventHandler));
        menus.fullTimeOverlayPrefab = Prefab<FullTimeOverlay>();
        menus.checkMenuPrefab = Prefab<CheckMenu>();
        menus.foulCardOverlayPrefab = Prefab<FoulCardOverlay>();
        menus.offsideCardOverlayPrefab = Prefab<OffsideOverlay>();
        menus.winLoseOverlayPrefab = Prefab<WinLoseOverlay>(typeof(Animation), typeof(AnimationEventHandler));
        // The VS and goal overlays are registered as resources under these paths; the other
        // overlays are fields of GameUIMenuDatabase.
        Resources.Register("Menus/GameUI/VSOverlay", Prefab<VSOverlay>(typeof(AnimationEventHandler)));
        Resources.Register("Menus/GameUI/GoalOverlay", Prefab<GoalOverlay>());
        GameObject camera = new GameObject("GameCamera");
        new GameObject("cam").AddComponent<Camera>().transform.SetParent(camera.transform);
        new GameObject("cursor").AddComponent<GameCursor>().transform.SetParent(camera.transform);
        camera.AddComponent<CameraProjectionChange>();
        // The Game object is created inactive, so AddComponent does not wake Game before its
        // gameCamera is set.
        GameObject scene = new GameObject("Game");
        scene.SetActive(false);
        Game game = scene.AddComponent<Game>();
        game.gameCamera = camera.AddComponent<GameCamera>();
        // Activating the object wakes Game, which builds the board and teams from the current
        // match and shows the VS overlay.
        scene.SetActive(true);
        return game;
    }

    /// <summary>
    /// Max SP at the team's current level, maximum level and stat modifier; half-time recovery and
    /// the status ticks are checked as fractions of it.
    /// </summary>
    static int MaxSP(Player p) { return p.playerConfig.playerCondition.RetrieveMaxSP(p.team.teamConfig.level, p.team.teamConfig.maxLevel, p.team.teamConfig.statModifier); }

    static void Continue()
    {
        // Presses the full-time overlay's continue button, then runs one frame so the next state
        // is entered before the caller checks it.
        Shown<FullTimeOverlay>().continueButton.onButtonClick();
        Host.Frame();
    }

    /// <summary>The current team ends a turn that uses up the time left.</summary>
    static void LastTurn(Game game)
    {
        // With exactly one turn's time left, the turn that ends now uses up the half, and the
        // match moves to TimeUp.
        game.match.time = game.match.matchConfig.turnTime;
        MessageBus.instance.DispatchUserTurnEnded();
    }

    [Fact]
    public void AMatchStartsWithBothTeamsOnTheirFormationSquaresAndTheKickOffThenTurnsAlternate()
    {
        Game game = Start();
        Match match = game.match;
        Board board = game.board;
        Assert.Same(match, MatchManager.instance.currentMatch);
        // boardData is indexed [x][y]: its length is sizex and each column holds sizey squares.
        Assert.Equal((board.boardConfig.sizex, board.boardConfig.sizey), (board.boardData.Length, board.boardData[0].Length));
        // Play opens in half 1 with the clock at the full duration of 20.
        Assert.Equal((1, (float)match.matchConfig.duration), (match.currentHalf, match.time));
        Assert.Same(match.p1Team, match.currentTeam);
        Assert.Equal(StateId.Game, game.stateMachine.currentState.stateId);
        foreach (Team team in new[] { match.p1Team, match.p2Team })
        {
            Assert.Equal(board.boardConfig.numPlayersOnField, team.playerList.Count);
            Assert.Contains(team.GK, team.playerList);
            FormationData formation = FormationDatabase.RetrieveFormationData(GameMode.SevenASide, team.teamConfig.formationId);
            // The kicker is skipped because he stands on the kick-off square rather than his
            // formation square.
            foreach (Player player in team.playerList.Where(p => p != match.p1Team.playerWithTheBall))
            {
                SquareIndex start = formation.formationDataList[player.playerConfig.playerCondition.formationIndex].initialIndex;
                // The right-hand team stands on the mirror of its formation squares, given by
                // InverseIndex.
                Assert.Equal(team.isTeamOnLeft ? start : board.InverseIndex(start), player.index);
                Assert.Same(player, board.RetrievePlayerOnSquare(player.index));
            }
        }
        Player kicker = match.p1Team.playerWithTheBall;
        Assert.Equal(board.boardConfig.RetrieveKickOffSquareIndex(true), kicker.index);
        Assert.True(kicker.hasTheBall);
        // teamP1Name shows the left team's name in upper case; after half time it shows p2.
        Assert.Equal(match.p1Team.teamConfig.name.ToUpper(), game.scorecard.teamP1Name.text);

        // Both opening overlays are ended before the turn end is dispatched.
        Animated<VSOverlay>();
        Animated<PlayerTurnOverlay>();
        MessageBus.instance.DispatchUserTurnEnded();
        Assert.Same(match.p2Team, match.currentTeam);
        // One turn takes turnTime off the clock, so the clock reads duration minus turnTime.
        Assert.Equal(match.matchConfig.duration - match.matchConfig.turnTime, match.time);
        Assert.Equal(GameConfig.RetrieveMatchTime(match), game.scorecard.timeLabel.text);
    }

    [Fact]
    public void AtHalfTimeSPIsRecoveredSidesSwapAndADrawAtFullTimeGoesToExtraTime()
    {
        Game game = Start();
        Match match = game.match;
        match.matchConfig.useExtraTime = true;
        Player tired = match.p1Team.FieldPlayerList[0];
        // Adding 1 − SP leaves the player on exactly 1 SP.
        tired.UpdateSP(1 - tired.playerConfig.playerCondition.SP);
        tired.SetStatus(StatusEffect.Tired);
        LastTurn(game);
        Assert.Equal(StateId.TimeUp, game.stateMachine.currentState.stateId);
        // Half time adds half of max SP, rounded down: with max SP 41 and SP 1, the player ends on
        // 1 + 20 = 21.
        Assert.Equal(1 + Mathf.FloorToInt(MaxSP(tired) * 0.5f), tired.playerConfig.playerCondition.SP);
        Assert.Equal(LocalisationManager.Retrieve("halfTime").ToUpper(), Shown<PlayerTurnOverlay>().title.text);
        Animated<PlayerTurnOverlay>();
        // Continue leads straight into the second half here.
        Shown<FullTimeOverlay>().continueButton.onButtonClick(); // the new half as it starts, before the AI's turn runs

        Assert.Equal(StateId.Game, game.stateMachine.currentState.stateId);
        Assert.Equal((2, (float)match.matchConfig.duration), (match.currentHalf, match.time));
        // The teams swap ends for the second half.
        Assert.False(match.p1Team.isTeamOnLeft);
        Assert.True(match.p2Team.isTeamOnLeft);
        // p2, now on the left, kicks off from the left kick-off square.
        Assert.Same(match.p2Team, match.currentTeam);
        Assert.Equal(game.board.boardConfig.RetrieveKickOffSquareIndex(true), match.p2Team.playerWithTheBall.index);
        Assert.Equal(match.p2Team.teamConfig.name.ToUpper(), game.scorecard.teamP1Name.text);
        // Every p1 player is reset to the mirror of his formation square, now that p1 plays on the
        // right.
        Assert.All(match.p1Team.playerList, p => Assert.Equal(game.board.InverseIndex(FormationDatabase.RetrieveFormationData(GameMode.SevenASide, p.team.teamConfig.formationId)
            .formationDataList[p.playerConfig.playerCondition.formationIndex].initialIndex), p.index));

        // The second half ends the same way; at 0–0 with useExtraTime set, Continue starts extra
        // time instead of ending the match.
        Animated<PlayerTurnOverlay>();
        LastTurn(game);
        Animated<PlayerTurnOverlay>();
        Shown<FullTimeOverlay>().continueButton.onButtonClick(); // the new half as it starts, before the AI's turn runs
        Assert.True(match.onExtraTime);
        // Extra time counts its halves from 1 again, and its clock starts at ExtraTimeDuration.
        Assert.Equal((1, (float)match.matchConfig.ExtraTimeDuration), (match.currentHalf, match.time));
        // In extra time p1 is back on the left, where it started.
        Assert.True(match.p1Team.isTeamOnLeft);
        Assert.Same(match.currentTeamOnLeft, match.p1Team);
    }

    [Fact]
    public void AWinAtFullTimeShowsTheResultAndTheMatchEndsBackToTheMenusAndADrawWithPKsGoesToTheShootOut()
    {
        Game game = Start();
        Match match = game.match;
        // Setting half 2 makes the next LastTurn end the match rather than the first half.
        match.currentHalf = 2;
        match.matchConfig.useExtraTime = true;
        // One goal for p1 gives full time a winner, so extra time is not played even though
        // useExtraTime is set.
        match.p1Team.AddGoal(match.p1Team.FieldPlayerList[0], AbilityDatabase.RetrieveAbilityData("shoot"), match);
        LastTurn(game);
        Assert.Equal(LocalisationManager.Retrieve("fullTime").ToUpper(), Shown<PlayerTurnOverlay>().title.text);
        Animated<PlayerTurnOverlay>();
        // The main menu prefab is set, and its database is kept across the scene load that ending
        // the match triggers.
        UIMenuDatabase.Instance.mainMenuPrefab = Prefab<MainMenu>();
        UnityEngine.Object.DontDestroyOnLoad(UIMenuDatabase.Instance);
        // Exactly one of the win and lose labels is active.
        Assert.True(Shown<WinLoseOverlay>().winLabel.gameObject.activeSelf ^ Shown<WinLoseOverlay>().loseLabel.gameObject.activeSelf);
        Animated<WinLoseOverlay>();
        Continue();
        Assert.Equal(StateId.EndMatch, game.stateMachine.currentState.stateId);
        // Ending the match clears the current match and loads the Main scene.
        Assert.Null(MatchManager.instance.currentMatch);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Shown<MainMenu>());

        // A second match reaches full time at 0–0; with usePK set, the draw leads to the
        // shoot-out.
        game = Start();
        game.match.currentHalf = 2;
        game.match.matchConfig.usePK = true;
        // The shoot-out overlay prefab is set before full time so the shoot-out can show it.
        Singleton<GameUIMenuDatabase>.Instance.pkShootOutOverlayPrefab = Prefab<PKShootOutOverlay>();
        LastTurn(game);
        Animated<PlayerTurnOverlay>();
        Continue();
        Assert.True(game.match.onPKShootOut);
        Assert.Equal(StateId.PKShootOut, game.stateMachine.currentState.stateId);
        Assert.Equal(LocalisationManager.Retrieve("pkScore").ToUpper(), Shown<PKShootOutOverlay>().title.text);
    }

    [Fact]
    public void TheShootOutEndsWhenATeamCannotBeCaughtOrAfterEqualKicksInSuddenDeath()
    {
        Game game = Start();
        Team p1 = game.match.p1Team, p2 = game.match.p2Team;
        // Shooters are taken from each field list in order, with p1 and p2 alternating.
        PKShootOutData data = new PKShootOutData(p1, p1.FieldPlayerList, p2, p2.FieldPlayerList);
        void Kick(PKOutcome outcome) { data.UpdatePKData(data.CurrentShooter, outcome); }
        // p1 scores 3 and p2 misses 3. One kick before the end, p2 could still draw level with its
        // remaining kicks; after its third miss it cannot, and the shoot-out ends.
        for (int i = 0; i < 3; i++)
        {
            Assert.Same(p1.FieldPlayerList[i], data.CurrentShooter);
            Kick(PKOutcome.Converted);
            Assert.Same(p2.FieldPlayerList[i], data.CurrentShooter);
            Assert.False(data.HasEnded);
            Kick(PKOutcome.Missed);
        }
        Assert.True(data.HasEnded);

        data = new PKShootOutData(p1, p1.FieldPlayerList, p2, p2.FieldPlayerList);
        // Ten converted kicks leave 5–5. p1's 11th kick alone does not end it, because p2 has yet
        // to reply; p2's miss then ends it at 6–5 after equal kicks.
        for (int i = 0; i < 10; i++) { Assert.False(data.HasEnded); Kick(PKOutcome.Converted); }
        Kick(PKOutcome.Converted);
        Assert.False(data.HasEnded);
        Kick(PKOutcome.Missed);
        Assert.True(data.HasEnded);
    }

    [Fact]
    public void AnAttackerBeyondTheLastDefenderIsOffsideAndTheRulesMirrorAndIgnoreSentOffPlayers()
    {
        Game game = Start();
        Board board = game.board;
        Team[] teams = { game.match.p1Team, game.match.p2Team };
        // Each team's second field player is given two cards; the mates and opponents lists below
        // leave out players with a red card, as the rules must.
        foreach (Team team in teams) team.FieldPlayerList[1].GiveCard(2);
        // One p2 player is moved to column 0, far ahead of the rest of his team.
        game.match.p2Team.FieldPlayerList[0].MoveToIndex(new SquareIndex(0, 2));
        foreach (Team team in teams)
        {
            // forward is +1 for the left team and −1 for the right; multiplying x by it lets one
            // set of checks serve both sides.
            int forward = team.isTeamOnLeft ? 1 : -1;
            List<Player> mates = team.FieldPlayerList.Where(p => !p.HasRedCard).ToList(), opponents = team.opponentTeam.FieldPlayerList.Where(p => !p.HasRedCard).ToList();
            // The line is the x of the opponent furthest towards this team's attacking end: the
            // largest opponent x for the left team, the smallest for the right.
            int line = opponents.Select(p => p.index.x * forward).Max() * forward;
            SquareIndex passer = board.boardConfig.RetrieveKickOffSquareIndex(true);
            // beyond is one square past that line and level is on it, both in row 1.
            SquareIndex beyond = new SquareIndex(line + forward, 1), level = new SquareIndex(line, 1);
            Assert.True(board.IsIndexOnOpponentSide(team, beyond));
            // A receiver beyond the line is offside.
            Assert.True(RuleManager.IsIndexOffside(board, team, passer, beyond));
            // A receiver level with the line is not offside.
            Assert.False(RuleManager.IsIndexOffside(board, team, passer, level));
            // A receiver is not offside when the passer stands one square further forward than
            // him.
            Assert.False(RuleManager.IsIndexOffside(board, team, beyond.AddX(forward), beyond));
            // The mirror of beyond lies in the team's own half, where no offside applies.
            Assert.False(RuleManager.IsIndexOffside(board, team, passer, board.InverseIndex(beyond)));
            // NumForwardSquares counts squares towards the opponent's goal: two steps forward give
            // 2 on either side.
            Assert.Equal(2, RuleManager.NumForwardSquares(passer, passer.AddX(2 * forward), team.isTeamOnLeft));
            int deepest = mates.Min(p => p.index.x * forward);
            // IsLastPlayer holds exactly for the mates furthest back, ties included.
            Assert.All(mates, p => Assert.Equal(p.index.x * forward == deepest, RuleManager.IsLastPlayer(p)));
            // IsOnDefenceLine holds exactly when no remaining opponent is further forward than the
            // player in his attacking direction.
            Assert.All(mates, p => Assert.Equal(opponents.All(o => o.index.x * forward <= p.index.x * forward), RuleManager.IsOnDefenceLine(p)));
        }
    }

    [Fact]
    public void AMovePathGoesAroundPlayersAndASquareWalledOffByThemIsOutOfReach()
    {
        Game game = Start();
        Board board = game.board;
        Player runner = game.match.p1Team.playerWithTheBall;
        Player[] others = game.match.p2Team.FieldPlayerList.ToArray();
        // An opponent is put on the square directly ahead of from, blocking the straight
        // two-square route.
        SquareIndex from = new SquareIndex(3, 0);
        others[0].MoveToIndex(from.AddX(1));
        // reach is the set of squares within radius 2 of from; the path must keep to it.
        List<SquareIndex> reach = board.RetrieveIndexListInRadius(from, 2, false, true);
        // The path must end on the target, avoid the blocked square and move one square at a time.
        List<SquareIndex> path = PathFinder.FindPath(from, from.AddX(2), board, reach);
        Assert.Equal(from.AddX(2), path.Last());
        Assert.DoesNotContain(from.AddX(1), path);
        // Each square is paired with the one before it (from for the first), and every step must
        // have a Chebyshev distance of 1, diagonals included.
        Assert.All(path.Zip(path.Prepend(from), (b, a) => b - a), step => Assert.InRange(Math.Max(Math.Abs(step.x), Math.Abs(step.y)), 1, 1));
        // With (4, 0) and (4, 1) both taken, (5, 0) is no longer within two moves of from.
        others[1].MoveToIndex(new SquareIndex(4, 1));
        Assert.DoesNotContain(from.AddX(2), board.RetrieveIndexListInRadius(from, 2, false, true));
        Assert.False(board.CanMoveTo(from, from.AddX(2), 2));
        // A pass can still reach that square, because passes are not blocked the way moves are.
        Assert.True(board.CanPassToIndex(from, from.AddX(2), runner.PassNumSquares));
        // A square on the board's invalid list is never a valid pass target.
        Assert.False(board.IsPassToIndexValid(board.boardConfig.invalidIndexList[0]));
    }

    [Fact]
    public void StatusesTickEachTurnWearOffAndPushOutTheirIncompatibleOnes()
    {
        Game game = Start();
        Player player = game.match.p1Team.FieldPlayerList[0];
        PlayerStatusManager statuses = player.playerConfig.playerCondition.statusManager;
        // sp is the SP expected after losing half of max SP with integer division; with max SP 41,
        // the player loses 20.
        int sp = player.playerConfig.playerCondition.SP - MaxSP(player) / 2;
        player.UpdateSP(-MaxSP(player) / 2);
        player.SetStatus(StatusEffect.Poison);
        // HasBeenInflictedStatus takes the status by name as a string.
        Assert.True(game.match.p1Team.HasBeenInflictedStatus("Poison"));
        // Each turn start under Poison takes off floor(10% of max SP): 4 when max SP is 41.
        player.StartTurn();
        Assert.Equal(sp - Mathf.FloorToInt(MaxSP(player) * 0.1f), player.playerConfig.playerCondition.SP);
        // Setting Regen ends Poison. The next turn start adds floor(5% of max SP), which is 2 when
        // max SP is 41, and takes no poison loss.
        player.SetStatus(StatusEffect.Regen);
        player.StartTurn();
        Assert.False(player.HasStatus(StatusEffect.Poison));
        Assert.Equal(sp - Mathf.FloorToInt(MaxSP(player) * 0.1f) + Mathf.FloorToInt(MaxSP(player) * 0.05f), player.playerConfig.playerCondition.SP);

        int moves = player.numMoves;
        // Haste adds one move at once.
        player.SetStatus(StatusEffect.Haste);
        Assert.Equal(moves + 1, player.numMoves);
        // Sleep ends Haste and stops the player acting.
        player.SetStatus(StatusEffect.Sleep);
        Assert.True(statuses.statusDictionary[StatusEffect.Haste].hasEnded);
        Assert.False(player.CanPerformAction);
        Assert.True(statuses.HasDisablingStatus());
        // A status that is active for n turns still holds after n − 1 turn starts; with n = 3, the
        // player sleeps through two starts and wakes on the third.
        for (int turn = 1; turn < StatusDatabase.RetrieveStatusData(StatusEffect.Sleep).numTurnsActive; turn++) player.StartTurn();
        Assert.False(player.CanPerformAction);
        player.StartTurn();
        Assert.True(player.CanPerformAction);
        Assert.False(player.HasStatus(StatusEffect.Sleep));

        player.SetStatus(StatusEffect.Silence);
        // Silence blocks abilities that cost AP and allows those that cost 0.
        Assert.False(statuses.CanUseAbility(new AbilityData { ap = 1 }));
        Assert.True(statuses.CanUseAbility(new AbilityData { ap = 0 }));
        // Any damage, even 1, wakes a sleeping player.
        player.SetStatus(StatusEffect.Sleep);
        player.InflictDamage(1, Color.white);
        Assert.True(player.CanPerformAction);
    }

    [Fact]
    public void AnAITeamIsNeverInflictedMoreDisablingStatusesThanTheCap()
    {
        Game game = Start();
        Team team = game.match.p2Team;
        List<Player> field = team.FieldPlayerList;
        int disabled = 0;
        foreach (Player player in field)
        {
            // Up to 50 tries per player, as InflictStatus may fail a roll; the second argument is
            // what RetrieveHasInflictedStatus gives for Freeze on him.
            for (int roll = 0; roll < 50 && !player.HasStatus(StatusEffect.Freeze); roll++)
                player.InflictStatus(StatusEffect.Freeze, PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Freeze, player));
            if (player.HasStatus(StatusEffect.Freeze)) disabled++;
        }
        // The team's count of disabled players matches the frozen players counted here.
        Assert.Equal(disabled, team.NumDisabledPlayers);
        // The cap for this AI team stops at two frozen players, however many rolls are tried.
        Assert.Equal(2, disabled);
        Assert.False(team.CanHaveMoreDisabledPlayers);
    }

    [Fact]
    public void AShotPastTheKeeperIsAGoalBookedWithHalfAndMinuteShownOnTheGoalOverlayThenTheConcedingTeamKicksOff()
    {
        Game game = Start(TeamMode.User);
        Match match = game.match;
        GameUIMenuDatabase menus = Singleton<GameUIMenuDatabase>.Instance;
        // These overlays are set first because the shot shows them on its way to the goal.
        menus.abilityOverlayPrefab = Prefab<AbilityOverlay>();
        menus.saveSceneOverlayPrefab = Prefab<SaveSceneOverlay>(typeof(AnimationEventHandler), typeof(Animator));
        menus.goalSceneOverlayPrefab = Prefab<GoalSceneOverlay>();
        Animated<VSOverlay>();
        Animated<PlayerTurnOverlay>();
        // Three minutes are taken off the clock, so the goal is booked at minute 3.
        match.time -= 3;
        // The strongest shooter of a side at its top level, from the square before the goal.
        match.p1Team.teamConfig.level = match.p1Team.teamConfig.maxLevel;
        // The scorer is the p1 player with the highest ShootParam; the keeper is p2's GK.
        Player scorer = match.p1Team.FieldPlayerList.OrderBy(p => p.ShootParam).Last(), keeper = match.p2Team.GK;
        SquareIndex goalIndex = game.board.RetrieveGoalSquareIndex(false);
        // The scorer stands one column before the right-hand goal square and one row away from the
        // keeper.
        scorer.MoveToIndex(new SquareIndex(goalIndex.x - 1, keeper.index.y + 1));
        scorer.GiveBall(true);
        // Every player on p2's field list is sent to column 0 of his row, well away from the shot.
        foreach (Player defender in match.p2Team.FieldPlayerList) defender.MoveToIndex(new SquareIndex(0, defender.index.y));
        ShootData shot = new ShootData { shooter = scorer, keeper = keeper, shootToIndex = goalIndex, abilityData = AbilityDatabase.RetrieveAbilityData("shoot") };
        UnityEngine.Random.InitState(2); // rolls in which the keeper's save falls short of the shot
        // The shot's random value is built from ShootParam plus the ability's power, using the
        // seed set just before.
        shot.shootRandomValue = new ActionMenuRandomParamValue(scorer.ShootParam + shot.abilityData.power, scorer.team);
        new ShootController(game.scorecard, scorer, game.board).ShootTo(shot);
        // The shooter's PassHit animation event is ended by hand, which lets the shot go on.
        scorer.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        // Each frame, until the goal overlay shows or 600 frames pass, ends whichever catch,
        // ability, save or goal-scene animation is playing.
        for (int frame = 0; frame < 600 && Shown<GoalOverlay>() == null; frame++)
        {
            Host.Frame();
            if (keeper.playerAnimator.GetComponent<Animator>().lastPlayedState == PlayerAnimationIds.Catch) keeper.playerAnimator.gameObject.SendMessage("DispatchOnCatchEnd");
            foreach (UIMenu overlay in new UIMenu[] { Shown<AbilityOverlay>(), Shown<SaveSceneOverlay>() }.Where(o => o != null)) overlay.SendMessage("OnAnimationEnded");
            if (Shown<GoalSceneOverlay>() != null) Shown<GoalSceneOverlay>().SendMessage("EndAnimation");
        }
        // The goal overlay first shows the old score and only changes it when UpdateScore is sent.
        Assert.Equal("0", Shown<GoalOverlay>().leftTeamScore.text);
        Shown<GoalOverlay>().SendMessage("UpdateScore");
        Assert.Equal("1", Shown<GoalOverlay>().leftTeamScore.text);
        Assert.Equal("1", game.scorecard.teamP1Score.text);
        Assert.Equal("0", game.scorecard.teamP2Score.text);
        GoalData goal = match.p1Team.GoalList.Single();
        // The goal is booked under the scorer's full name, in the first half, at minute 3.
        Assert.Equal((scorer.playerConfig.FullName, GoalId.firstHalf, 3), (goal.playerName, goal.goalId, goal.time));
        Assert.True(match.p1Team.HasScoreWithAbility("shoot"));
        Assert.True(match.HasP1Won);

        // Once the goal overlay ends, the conceding side p2 takes the turn and kicks off from the
        // right kick-off square.
        Animated<GoalOverlay>();
        Assert.Same(match.p2Team, match.currentTeam);
        Assert.Equal(game.board.boardConfig.RetrieveKickOffSquareIndex(false), match.p2Team.playerWithTheBall.index);
        Assert.False(match.p1Team.hasTheBall);
    }

    [Fact]
    public void MatchExperienceIsSharedBetweenThoseWhoPlayedHalfEachPlusTheirOwnHalf()
    {
        Game game = Start();
        Team team = game.match.p1Team;
        PlayerConfig earner = team.FieldPlayerList[0].playerConfig;
        // With 100 match exp and 7 players, half (50) is shared out as (int)(50/7) = 7 each, and
        // the earner adds his own 50: (int)(57.14) = 57.
        earner.playerCondition.SetMatchExp(100);
        int played = team.playerList.Count;
        team.CalculatePlayerListMatchExp();
        Assert.Equal((int)(50f / played + 50), earner.playerCondition.matchExp);
        Assert.All(team.playerList.Where(p => p.playerConfig != earner), p => Assert.Equal((int)(50f / played), p.playerConfig.playerCondition.matchExp));
        // Bench players who did not play earn nothing.
        Assert.All(team.BenchPlayerConfigList, c => Assert.Equal(0, c.playerCondition.matchExp));
    }

    [Fact]
    public void AFoulCardsTheTacklerAndTheFouledTeamTakesAFreeKickByItsClosestAbleMateWhichTheAIKicks()
    {
        Game game = Start();
        Match match = game.match;
        Team team = match.p2Team;
        SquareIndex spot = new SquareIndex(6, 1);
        Player tackler = match.p1Team.FieldPlayerList.Last(), dribbler = team.FieldPlayerList.Last();
        dribbler.MoveToIndex(spot);
        dribbler.GiveBall(true);
        // closest is the p2 player whose start square is nearest the foul spot by heuristic
        // distance; he is put to sleep so that he cannot take the kick.
        Player closest = team.FieldPlayerList.OrderBy(p => game.board.RetrieveHeuristicIndexDistance(p.playerConfig.startPositionIndex, spot)).First();
        closest.SetStatus(StatusEffect.Sleep);
        // The tackler already has one card, so the foul's yellow card sends him off.
        tackler.GiveCard(1);
        AITests.Foul(match.p1Team, team);
        // The overlay shows the yellow card sprite even though the tackler ends up sent off.
        Assert.Equal(Shown<FoulCardOverlay>().yellowCardSprite, Shown<FoulCardOverlay>().card.sprite);
        Animated<FoulCardOverlay>();
        Assert.True(tackler.HasRedCard);
        // The sent-off player is neither on his start square nor anywhere else on the board.
        Assert.Null(game.board.RetrievePlayerOnSquare(tackler.playerConfig.startPositionIndex));
        Assert.DoesNotContain(tackler, game.board.boardData.SelectMany(column => column).Select(square => square.player));
        Assert.Same(team, match.currentTeam);
        // The foul turn takes one turnTime off the clock.
        Assert.Equal(match.matchConfig.duration - match.matchConfig.turnTime, match.time);

        // The free kick goes to an able mate other than the sleeping closest player, placed on the
        // foul spot. The others, including every p1 player but the tackler, are back on their
        // start squares.
        Player kicker = team.playerWithTheBall;
        Assert.NotSame(closest, kicker);
        Assert.Equal(spot, kicker.index);
        Assert.Equal(closest.playerConfig.startPositionIndex, closest.index);
        Assert.All(match.p1Team.playerList.Where(p => p != tackler), p => Assert.Equal(p.playerConfig.startPositionIndex, p.index));
        // Frames of 0.05 s run until the turn overlay shows, at most 60 of them.
        for (int frame = 0; frame < 60 && Shown<PlayerTurnOverlay>() == null; frame++) Host.Frame(0.05f);
        Assert.Equal(LocalisationManager.Retrieve("freeKick").ToUpper(), Shown<PlayerTurnOverlay>().title.text);
        Animated<PlayerTurnOverlay>();
        // After the overlay the AI takes the free kick, which leaves the kicker marked as having
        // passed.
        Assert.True(kicker.hasPassed);
    }

    [Fact]
    public void TheScorecardEndTurnAsksFirstAndTheCameraStaysInsideTheBoardBounds()
    {
        Game game = Start(TeamMode.User);
        Match match = game.match;
        Animated<VSOverlay>();
        Animated<PlayerTurnOverlay>();
        // The end-turn button opens a check menu; No keeps the turn, and Yes ends it.
        game.SetEndTurnButtonActive(true);
        game.scorecard.endTurnButton.onButtonClick();
        Shown<CheckMenu>().noButton.onButtonClick();
        Assert.Same(match.p1Team, match.currentTeam);
        game.scorecard.endTurnButton.onButtonClick();
        Shown<CheckMenu>().yesButton.onButtonClick();
        Assert.Same(match.p2Team, match.currentTeam);
        // Ending a turn this way takes one turnTime, as it does for AI turns.
        Assert.Equal(match.matchConfig.duration - match.matchConfig.turnTime, match.time);

        // Speed-up sets the time scale to 2, and turning the button off brings it back to 1.
        game.scorecard.speedUpButton.onButtonClick();
        Assert.Equal(2f, Time.timeScale);
        game.scorecard.SetSpeedUpButtonActive(false);
        Assert.Equal(1f, Time.timeScale);

        GameCamera camera = game.gameCamera;
        // The camera is unlocked so it can be moved by hand; frames of 0.05 s run until it stops,
        // at most 120 of them.
        camera.SetLocked(false);
        camera.MoveToIndex(new SquareIndex(2, 1));
        for (int frame = 0; frame < 120 && camera.inMove; frame++) Host.Frame(0.05f);
        // Inside the board, the camera's x and z match the square's x and y.
        Assert.Equal((2f, 1f), (camera.transform.position.x, camera.transform.position.z));
        camera.MoveToIndex(new SquareIndex(10, 6));
        for (int frame = 0; frame < 120 && camera.inMove; frame++) Host.Frame(0.05f);
        // A square outside the bounds leaves the camera at (5, 3), the furthest point these checks
        // allow.
        Assert.Equal((5f, 3f), (camera.transform.position.x, camera.transform.position.z));
    }

    [Fact]
    public void APassToAnOffsideMateIsWhistledAndTheOpponentTakesAFreeKickWhereTheBallLies()
    {
        Game game = Start(TeamMode.User);
        Match match = game.match;
        Animated<VSOverlay>();
        Animated<PlayerTurnOverlay>();
        int row = 4;
        // p2 players past column 7 are lined up on column 7 from row 4 down, so no p2 player
        // stands beyond column 7.
        foreach (Player defender in match.p2Team.FieldPlayerList.Where(p => p.index.x > 7)) defender.MoveToIndex(new SquareIndex(7, row++));
        Player passer = match.p1Team.playerWithTheBall, receiver = match.p1Team.FieldPlayerList.First(p => p != passer);
        // The passer is placed on column 7 and the receiver on column 8, one square past every p2
        // player, which makes the receiver offside.
        passer.MoveToIndex(new SquareIndex(7, 0));
        passer.GiveBall(true);
        SquareIndex to = new SquareIndex(8, 0);
        receiver.MoveToIndex(to);
        // The pass's random value is built from PassParam plus the ability's power.
        PassData pass = new PassData { passer = passer, passToIndex = to, abilityData = AbilityDatabase.RetrieveAbilityData("pass") };
        pass.passRandomValue = new ActionMenuRandomParamValue(passer.PassParam + pass.abilityData.power, passer.team);
        new PassController(game.scorecard, passer, game.board).PassTo(pass);
        // Ending the passer's PassHit event releases the ball.
        passer.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        for (int frame = 0; frame < 600 && Shown<OffsideOverlay>() == null; frame++)
        {
            Host.Frame();
            // Ball-control animations are ended by hand each frame until the offside overlay
            // shows, at most 600 frames.
            if (game.ball.GetComponent<Animator>().lastPlayedState == BallAnimationNames.BallControl_Animation)
                game.ball.GetComponent<AnimationHandler>().animationEnded(BallAnimationNames.BallControl_Animation);
        }
        // The receiver takes the ball before the offside is called.
        Assert.True(receiver.hasTheBall);

        Animated<OffsideOverlay>();
        Assert.Same(match.p2Team, match.currentTeam);
        Assert.Equal(match.matchConfig.duration - match.matchConfig.turnTime, match.time);
        // p2's free kick is taken from the square where the ball lies, which is the receiver's
        // square.
        Assert.Equal(to, match.p2Team.playerWithTheBall.index);
        Assert.False(match.p1Team.hasTheBall);
    }

    [Fact]
    public void APlayerFacesTheOpponentGoalRunsOutOfMovesTiresAtNoSPAndShootsHarderFromThePenaltySpot()
    {
        Game game = Start();
        Player left = game.match.p1Team.FieldPlayerList[0], right = game.match.p2Team.FieldPlayerList[0];
        // Front is one square towards the opponent's goal: +x for the left team and −x for the
        // right, with back the other way.
        Assert.Equal(left.index.AddX(1), left.FrontIndex);
        Assert.Equal(right.index.AddX(-1), right.FrontIndex);
        Assert.Equal(right.index.AddX(1), right.BackIndex);

        Assert.True(left.CanMove);
        // After EndCurrentMove the player cannot move until ResetMoves.
        left.EndCurrentMove(0);
        Assert.False(left.CanMove);
        left.ResetMoves();
        Assert.True(left.CanMove);

        int shoot = left.ShootParam, pass = left.PassParam;
        // The penalty modifier raises ShootParam by half, truncated (40 → 60, 41 → 61), and leaves
        // PassParam as it was.
        left.SetPKShootModifierActive(true);
        Assert.Equal((int)(shoot * 1.5f), left.ShootParam);
        Assert.Equal(pass, left.PassParam);
        left.SetPKShootModifierActive(false);

        // At 0 SP, the next turn start makes the player tired, which lowers PassParam.
        left.UpdateSP(-left.playerConfig.playerCondition.SP);
        left.StartTurn();
        Assert.True(left.IsTired);
        Assert.True(left.PassParam < pass);
        // With 1 SP and two more turn starts he is no longer tired, and PassParam is back to its
        // earlier value.
        left.UpdateSP(1);
        left.StartTurn();
        left.StartTurn();
        Assert.False(left.IsTired);
        Assert.Equal(pass, left.PassParam);
    }

    [Fact]
    public void AtHalfTimeTheUserBringsOnBenchPlayersUpToTheTeamsSubstitutionsAndPlaysTheSecondHalfWithThem()
    {
        Game game = Start(TeamMode.User);
        Team team = game.match.p1Team;
        // Half time opens the change-formation overlay, so its container and overlay prefabs are
        // registered first.
        Singleton<GameUIMenuDatabase>.Instance.changeFormationContainerPrefab = StoryModeTests.FormationBox().gameObject;
        Resources.Register("Menus/GameUI/ChangeFormationOverlay", Prefabs.Asset<ChangeFormationOverlay>().gameObject);
        // The squad order is copied before any change, so the expected line-up can be built from
        // it.
        List<PlayerConfig> squad = new List<PlayerConfig>(team.playerConfigList);
        Animated<VSOverlay>();
        Animated<PlayerTurnOverlay>();
        LastTurn(game);
        Animated<PlayerTurnOverlay>();
        Continue();

        // Each bench player is dragged onto a field player; the third is one past the team's substitutions.
        FormationMenuPlayer At(int place) => UnityEngine.Object.FindObjectsOfType<FormationMenuPlayer>().Single(p => p.index == place && p.playerConfig != null);
        // Field slots 0–2 are paired with bench slots 7–9; each bench player is pressed, dragged
        // onto a field slot and released with the mouse.
        foreach (var (field, bench) in new[] { (0, 7), (1, 8), (2, 9) })
        {
            At(bench).OnPointerDown(new PointerEventData(EventSystem.current));
            At(field).OnPointerEnter(new PointerEventData(EventSystem.current));
            StoryModeTests.Press(KeyCode.Mouse0);
        }
        // The third swap is refused: field slot 2 still holds squad[2].
        Assert.Same(squad[2], Shown<ChangeFormationMenuContainer>().field.FormationPlayerConfigList[2]);
        Shown<ChangeFormationOverlay>().continueButton.onButtonClick();
        Host.Frame();

        Assert.Equal(2, game.match.currentHalf);
        // Two subs used up every available substitution.
        Assert.Equal(0, team.numAvailableSubs);
        // squad[7] and squad[8] take the places of squad[0] and squad[1], and the rest keep their
        // order.
        Assert.Equal(new[] { squad[7], squad[8] }.Concat(squad.Skip(2).Take(5)), team.playerList.Select(p => p.playerConfig));
        // Every player of the new line-up stands on his own square on the board.
        Assert.All(team.playerList, p => Assert.Same(p, game.board.RetrievePlayerOnSquare(p.index)));
    }

    [Fact]
    public void AtHalfTimeTheAIReplacesATiredPlayerByABenchPlayerOfHisPosition()
    {
        Game game = Start();
        Team team = game.match.p1Team;
        // At no SP, half time's recovery of half of an odd max SP leaves him under half.
        Player tired = team.FieldPlayerList.First(p => !p.playerConfig.playerCondition.isCaptain && MaxSP(p) % 2 == 1);
        // The sub is the first bench player with the same position as the tired player.
        PlayerConfig sub = team.BenchPlayerConfigList.First(c => c.position == tired.playerConfig.position);
        int place = tired.playerConfig.playerCondition.formationIndex;
        // The tired player is left at 0 SP when half time starts.
        tired.UpdateSP(-tired.playerConfig.playerCondition.SP);
        LastTurn(game);
        Animated<PlayerTurnOverlay>();
        Continue();

        Assert.Equal(2, game.match.currentHalf);
        // The AI used one of its substitutions.
        Assert.Equal(game.match.matchConfig.NumPlayerSubs - 1, team.numAvailableSubs);
        Assert.Contains(tired.playerConfig, team.BenchPlayerConfigList);
        Player on = team.playerList.Single(p => p.playerConfig == sub);
        // The sub takes over the tired player's formation index, and so his place.
        Assert.Equal(place, sub.playerCondition.formationIndex);
        Assert.Same(on, game.board.RetrievePlayerOnSquare(on.index));
    }

    [Fact]
    public void ACPUShotAtTheUsersGoalShowsTheKeepersSaveMenuWhoseSaveButtonChoosesTheSaveAndPlayGoesOn()
    {
        Game game = Start(TeamMode.User);
        Match match = game.match;
        Prefabs.Sounds();
        GameUIMenuDatabase menus = Singleton<GameUIMenuDatabase>.Instance;
        menus.abilityOverlayPrefab = Prefab<AbilityOverlay>();
        menus.saveSceneOverlayPrefab = Prefab<SaveSceneOverlay>(typeof(AnimationEventHandler), typeof(Animator));
        menus.goalSceneOverlayPrefab = Prefab<GoalSceneOverlay>();
        menus.ballHitPostSceneOverlayPrefab = Prefab<BallHitPostSceneOverlay>(typeof(AnimationEventHandler));
        Animated<VSOverlay>();
        Animated<PlayerTurnOverlay>();
        // p2's strongest shooter, at max level, stands one column in front of p1's goal and one
        // row off the keeper; p1's field players are sent to column 10.
        match.p2Team.teamConfig.level = match.p2Team.teamConfig.maxLevel;
        Player shooter = match.p2Team.FieldPlayerList.OrderBy(p => p.ShootParam).Last(), keeper = match.p1Team.GK;
        shooter.MoveToIndex(new SquareIndex(game.board.RetrieveGoalSquareIndex(true).x + 1, keeper.index.y + 1));
        shooter.GiveBall(true);
        foreach (Player defender in match.p1Team.FieldPlayerList) defender.MoveToIndex(new SquareIndex(10, defender.index.y));
        // The user ends p1's turn through the check menu, and the AI's turn begins once its
        // overlay is ended.
        game.SetEndTurnButtonActive(true);
        game.scorecard.endTurnButton.onButtonClick();
        Shown<CheckMenu>().yesButton.onButtonClick();
        for (int frame = 0; frame < 60 && Shown<PlayerTurnOverlay>() == null; frame++) Host.Frame(0.05f);
        Animated<PlayerTurnOverlay>();

        // Frames run until the keeper's auto-catch menu opens, and the shooter's PassHit event is
        // ended whenever his shoot animation plays.
        ActionAutoCatchMenu save = game.actionMenu.actionAutoCatchMenu;
        for (int frame = 0; frame < 600 && !save.gameObject.activeInHierarchy; frame++)
        {
            Host.Frame();
            if (shooter.playerAnimator.GetComponent<Animator>().lastPlayedState == PlayerAnimationIds.Shoot) shooter.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        }
        Assert.True(save.gameObject.activeInHierarchy);
        // Pressing save closes the menu and lets the shot play out.
        save.saveButton.onButtonClick();
        Assert.False(save.gameObject.activeInHierarchy);
        // Either a goal or the next turn overlay ends the shot; the catch, ability, save, post-hit
        // and goal-scene animations are ended by hand meanwhile.
        for (int frame = 0; frame < 2000 && Shown<GoalOverlay>() == null && Shown<PlayerTurnOverlay>() == null; frame++)
        {
            Host.Frame();
            if (keeper.playerAnimator.GetComponent<Animator>().lastPlayedState == PlayerAnimationIds.Catch) keeper.playerAnimator.gameObject.SendMessage("DispatchOnCatchEnd");
            foreach (UIMenu overlay in new UIMenu[] { Shown<AbilityOverlay>(), Shown<SaveSceneOverlay>(), Shown<BallHitPostSceneOverlay>() }.Where(o => o != null)) overlay.SendMessage("OnAnimationEnded");
            if (Shown<GoalSceneOverlay>() != null) Shown<GoalSceneOverlay>().SendMessage("EndAnimation");
        }
        // Whichever overlay appeared is ended.
        if (Shown<GoalOverlay>() != null) Animated<GoalOverlay>();
        else Animated<PlayerTurnOverlay>();
        // Either way p1 plays next, since p1 kicks off after conceding, and two turns' time is now
        // off the clock.
        Assert.Same(match.p1Team, match.currentTeam);
        Assert.Equal(match.matchConfig.duration - 2 * match.matchConfig.turnTime, match.time);
    }
}
