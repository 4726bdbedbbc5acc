/*
 * Builds a seven-a-side match by hand and tests the game's actions and cursors on it. Kickoff
 * boots the game, adds a camera rig, a board, a ball and an inactive Game object, and creates two
 * teams run by TeamAIController with every player on his formation square. It stores the board,
 * camera and game in static fields that AITests also reads. Tests place players with At and Place,
 * start a controller or click squares through Click, then step Host.Frame in loops capped at 600
 * frames until a callback or a state shows the action has ended. The action-menu and shot tests
 * start from MatchTests.Start instead and add the prefabs those screens need.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTests
{
    /// <summary>
    /// Kickoff sets these on every call; the action-menu test replaces board and gameCamera with
    /// those of the game it starts, and AITests reads board and game from here.
    /// </summary>
    internal static Board board;
    internal static GameCamera gameCamera;
    internal static Game game;

    /// <summary>Boots, then builds what the match scene and its prefabs carry: camera rig, board, ball, two AI-run teams on their start squares.</summary>
    internal static Match Kickoff()
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        Match match = new Match();
        match.matchConfig = new MatchConfig(GameMode.SevenASide);
        match.matchConfig.weather = Weather.Sunny;
        match.matchConfig.p1TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Itabashi);
        match.matchConfig.p2TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Adachi);
        MatchManager.instance.currentMatch = match;
        Singleton<EntityDatabase>.Instance.dustFXPrefab = new GameObject("dust");
        Singleton<AudioDatabase>.Instance.Footsteps = new List<AudioClip> { new AudioClip() };

        GameObject rig = new GameObject("GameCamera");
        rig.AddComponent<CameraProjectionChange>();
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.parent = rig.transform;
        // The camera sits 10 above the rig, and Euler(90, 0, 0) turns its forward (0, 0, 1) into
        // (0, -1, 0), so it looks straight down on the board; Click projects squares through this
        // camera.
        camera.transform.localPosition = new Vector3(0, 10, 0);
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        new GameObject("GameCursor").AddComponent<GameCursor>().transform.parent = rig.transform;
        Singleton<EntityDatabase>.Instance.cursor3DPrefab = new GameObject("cursor3D");
        Singleton<EntityDatabase>.Instance.cursor3DPrefab.AddComponent<Cursor3D>();
        gameCamera = rig.AddComponent<GameCamera>();

        GameObject square = new GameObject("square");
        square.AddComponent<BoardSquare>();
        // Each square gets a thin 1 by 0.1 by 1 collider on BoardLayer; the action-menu test adds
        // the same collider and layer to its own board's squares before it clicks them.
        square.AddComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
        square.layer = LayerMask.NameToLayer("BoardLayer");
        BoardDatabase boardDatabase = new GameObject("db").AddComponent<BoardDatabase>();
        boardDatabase.boardSquarePrefab = square;
        boardDatabase.squareMovePrefab = new GameObject("tile");
        // Every square marker prefab is a separate icon object with its own inside and outside
        // renderers.
        boardDatabase.squareTickPrefab = IconPrefab();
        boardDatabase.squareEmptyPrefab = IconPrefab();
        boardDatabase.squarePlayerPrefab = IconPrefab();
        boardDatabase.squarePassivePrefab = IconPrefab();
        boardDatabase.squarePassPrefab = IconPrefab();
        boardDatabase.squareCrossPrefab = IconPrefab();
        boardDatabase.squareBlockPrefab = IconPrefab();
        board = new GameObject("board").AddComponent<Board>();
        board.boardDatabase = boardDatabase;
        board.barrierTilePrefab = new GameObject("barrier");
        board.barrierTilePrefab.AddComponent<AnimationEventHandler>();
        board.barrierTilePrefab.AddComponent<BarrierTile>();
        board.Init(gameCamera, new BoardConfig_SevenASide());
        gameCamera.Init(match, board);

        GameObject ballObject = new GameObject("ball");
        ballObject.AddComponent<Animator>();
        ballObject.AddComponent<AnimationHandler>();
        ballObject.AddComponent<BallAnimator>().ballCustomSpriteAnimator = ballObject.AddComponent<CustomSpriteAnimator>();
        ballObject.AddComponent<RotateWithCamera>();
        Ball ball = ballObject.AddComponent<Ball>();
        ball.ballShadow = new GameObject("shadow").transform;
        // The scene's Game stays asleep (its Init needs the UI prefabs); the match it would hold is set as Init sets it.
        GameObject scene = new GameObject("Game");
        scene.SetActive(false);
        game = scene.AddComponent<Game>();
        typeof(GameScene).GetProperty("match").SetValue(game, match);
        game.gameCamera = gameCamera;
        // The ball is initialised with this inactive game and the board before any team exists.
        ball.Init(game, board);

        match.p1Team = new Team(match, board, match.matchConfig.p1TeamConfig);
        match.p2Team = new Team(match, board, match.matchConfig.p2TeamConfig);
        // The two teams are linked to each other as opponents; the first team plays from the left
        // and starts as the current team.
        match.p1Team.opponentTeam = match.p2Team;
        match.p2Team.opponentTeam = match.p1Team;
        match.p1Team.setTeamOnLeft(true);
        match.p2Team.setTeamOnLeft(false);
        match.currentTeamOnLeft = match.currentTeam = match.p1Team;
        foreach (Team team in new[] { match.p1Team, match.p2Team })
        {
            team.teamController = new TeamAIController(game, match, gameCamera, board, ball, team);
            team.playerConfigList = TeamConfigDatabase.RetrieveTeamPlayerList(team.teamConfig, match.matchConfig.tournamentId);
            FormationData formation = FormationDatabase.RetrieveFormationData(GameMode.SevenASide, team.teamConfig.formationId);
            // Only the first numPlayersOnField entries of the team's player list are built and
            // placed; any later entries get no Player.
            for (int i = 0; i < board.boardConfig.numPlayersOnField; i++)
            {
                PlayerConfig config = team.playerConfigList[i];
                // The formation slot comes from the player's formationIndex; for a team on the
                // right, InverseIndex mirrors the slot's start and regular squares.
                FormationPositionData position = formation.formationDataList[config.playerCondition.formationIndex];
                config.startPositionIndex = team.isTeamOnLeft ? position.initialIndex : board.InverseIndex(position.initialIndex);
                config.regularPositionIndex = team.isTeamOnLeft ? position.regularIndex : board.InverseIndex(position.regularIndex);
                config.formationPositionId = position.playerPositionId;
                Player player = NewPlayer(config.id);
                // The player whose slot is "GK" becomes the team's keeper, and this is set before
                // Init and AddPlayer.
                if (config.formationPositionId == "GK") team.GK = player;
                player.Init(match, team, config, board);
                team.AddPlayer(player);
                // He moves onto his start square only after he has joined the team.
                player.MoveToIndex(config.startPositionIndex);
            }
            // Moves are reset only after all of the team's players are placed.
            team.ResetMoves();
        }
        return match;
    }

    static GameObject IconPrefab()
    {
        SquareIcon icon = new GameObject("icon").AddComponent<SquareIcon>();
        icon.insideRenderer = new GameObject("inside").AddComponent<SpriteRenderer>();
        icon.outsideRenderer = new GameObject("outside").AddComponent<SpriteRenderer>();
        return icon.gameObject;
    }

    static Player NewPlayer(string name)
    {
        // The root carries a handler child with the animator, the builder with five sprite images
        // and the player animator, plus a ballPosition child; the glow, ball, face, hair and kit
        // animators and the moves bubble are separate objects, not children of the root.
        GameObject root = new GameObject(name);
        root.AddComponent<RotateWithCamera>();
        Player player = root.AddComponent<Player>();
        player.playerHandler = new GameObject("handler").transform;
        player.playerHandler.parent = root.transform;
        player.ballPosition = new GameObject("ballPosition").transform;
        player.ballPosition.parent = root.transform;

        GameObject sprite = player.playerHandler.gameObject;
        sprite.AddComponent<Animator>();
        sprite.AddComponent<AnimationHandler>();
        sprite.AddComponent<TeleportAnimator>();
        PlayerBuilder builder = sprite.AddComponent<PlayerBuilder>();
        builder.spriteSkin = AddImage(sprite, "skin");
        builder.spriteHair = AddImage(sprite, "hair");
        builder.spriteKit1 = AddImage(sprite, "kit1");
        builder.spriteKit2 = AddImage(sprite, "kit2");
        builder.spriteKit3 = AddImage(sprite, "kit3");
        PlayerAnimator animator = sprite.AddComponent<PlayerAnimator>();
        animator.ballAnimator = new GameObject("ballAnim").AddComponent<Animator>();
        animator.faceAnimator = new GameObject("face").AddComponent<CustomSpriteAnimator>();
        animator.hairAnimator = new GameObject("hair").AddComponent<CustomSpriteAnimator>();
        animator.kitAnimator = new GameObject("kit").AddComponent<CustomSpriteAnimator>();
        player.spriteBuilder = builder;
        player.glowAnimator = new GameObject("glow").AddComponent<HighlightAnimator>();
        player.glowAnimator.hairGlowAnimator = player.glowAnimator.gameObject.AddComponent<CustomSpriteAnimator>();
        player.numMovesBubble = new GameObject("bubble").AddComponent<NumMovesBubble>();
        player.numMovesBubble.numMovesLabel = player.numMovesBubble.gameObject.AddComponent<Text>();
        return player;
    }

    static GameImage AddImage(GameObject parent, string name)
    {
        GameObject image = new GameObject(name);
        image.AddComponent<SpriteRenderer>();
        image.transform.parent = parent.transform;
        return image.AddComponent<GameImage>();
    }

    /// <summary>
    /// First throws when no player of the team has that short name, so a misspelt name fails the
    /// test at this point.
    /// </summary>
    internal static Player At(Team team, string shortName) { return team.playerList.First(p => p.playerConfig.ShortName == shortName); }

    /// <summary>Places a player on a square and hands him the ball when asked.</summary>
    internal static Player Place(Player player, int x, int y, bool withBall = false)
    {
        // The player moves first; when withBall is set, he is then given the ball on his new
        // square.
        player.MoveToIndex(new SquareIndex(x, y));
        if (withBall) player.GiveBall(true);
        return player;
    }

    static void RunUntil(System.Func<bool> done)
    {
        // Steps up to 600 frames while the condition is false and then asserts it, so a test fails
        // instead of looping when the awaited state never comes.
        for (int frame = 0; frame < 600 && !done(); frame++) Host.Frame();
        Assert.True(done());
    }

    [Fact]
    public void TheRollsDecideTackleWinLoseOrFoulAndASecondFoulIsRed()
    {
        Match match = Kickoff();
        Player tackler = At(match.p1Team, "Kenta"), dribbler = At(match.p2Team, "Hayato");
        // With the tackle roll first, 11 against 10 wins, a tie and 10 against 20 both lose, and
        // 10 against 11, one short, is a foul with a yellow card; once the tackler holds one card,
        // the same one-short roll gives red.
        Assert.Equal(TackleResult.Result.Win, AutoTackleExecuter.RetrieveTackleResult(tackler, 11, 10));
        Assert.Equal(TackleResult.Result.Lose, AutoTackleExecuter.RetrieveTackleResult(tackler, 10, 10));
        Assert.Equal(TackleResult.Result.Lose, AutoTackleExecuter.RetrieveTackleResult(tackler, 10, 20));
        Assert.Equal(TackleResult.Result.YellowCard, AutoTackleExecuter.RetrieveTackleResult(tackler, 10, 11));
        tackler.GiveCard(1);
        Assert.Equal(TackleResult.Result.RedCard, AutoTackleExecuter.RetrieveTackleResult(tackler, 10, 11));

        // Twenty random duels check that a tackle lands on the dribbler's square with a roll
        // between TackleParam times minRandomValue and TackleParam times maxRandomValue, that a
        // dribble's square is the tackler's, and that either kind succeeds exactly when the tackle
        // roll beats the dribble roll.
        for (int i = 0; i < 20; i++)
        {
            TackleData tackle = TackleController.CreateRandomTackleData(board, tackler, dribbler, "tackle");
            Assert.Equal(dribbler.index, tackle.tackleIndex);
            Assert.InRange(tackle.tackleRandomValue.randomValue, (int)(tackler.TackleParam * GameConfig.minRandomValue), (int)(tackler.TackleParam * GameConfig.maxRandomValue));
            Assert.Equal(tackle.tackleRandomValue.randomValue > tackle.dribbleRandomValue.randomValue, tackle.tackleResult.IsSuccess);
            DribbleData dribble = DribbleController.CreateRandomDribbleData(board, tackler, dribbler, "dribble");
            Assert.Equal(tackler.index, dribble.dribbleIndex);
            Assert.Equal(dribble.tackleRandomValue.randomValue > dribble.dribbleRandomValue.randomValue, dribble.tackleResult.IsSuccess);
        }
    }

    static List<SquareIndex> PathTo(Player player, int x, int y)
    {
        // The path search is limited to the squares within the player's MoveNumSquares, the same
        // reach that AITests uses.
        return PathFinder.FindPath(player.index, new SquareIndex(x, y), board, board.RetrieveIndexListInRadius(player.index, player.MoveNumSquares, false, true));
    }

    [Fact]
    public void AMoveRunsTheCarrierAlongThePathAndPassingAnOpponentMayGetHimTackled()
    {
        Match match = Kickoff();
        Player runner = Place(At(match.p1Team, "Hiroshi"), 4, 3, true);
        int sp = runner.playerConfig.playerCondition.SP, moves = runner.numMoves;
        bool ended = false;
        // Runs the carrier from 4,3 to 4,1 with no tackle callback; the end callback sets ended.
        new MoveController(gameCamera, match, runner, null, board).MoveTo(PathTo(runner, 4, 1), () => ended = true, null);
        RunUntil(() => ended);
        Assert.Equal(new SquareIndex(4, 1), runner.index);
        Assert.Same(runner, board.RetrievePlayerOnSquare(new SquareIndex(4, 1)));
        Assert.Null(board.RetrievePlayerOnSquare(new SquareIndex(4, 3)));
        Assert.Equal(board.IndexToWorld(runner.index), runner.transform.position);
        Assert.True(runner.hasTheBall);
        // The run costs one move and the SP of two squares, 2 times SquareMoveSP, for the steps
        // through 4,2 to 4,1.
        Assert.Equal(moves - 1, runner.numMoves);
        Assert.Equal(sp - 2 * match.matchConfig.SquareMoveSP, runner.playerConfig.playerCondition.SP);

        // Hayato of the second team waits on 6,1, next to the next target square 5,1.
        Player tackler = Place(At(match.p2Team, "Hayato"), 6, 1);
        TackleResult foul = null;
        bool turnEnded = false;
        ended = false;
        System.Action onTurnEnded = () => turnEnded = true;
        // UserTurnEnded is watched so that a tackle taking the ball also counts as an outcome; the
        // handler is removed once the wait is over.
        MessageBus.instance.UserTurnEnded += onTurnEnded;
        new MoveController(gameCamera, match, runner, null, board).MoveTo(PathTo(runner, 5, 1), () => ended = true, r => foul = r);
        // Waits until the run ends, a foul is reported, or the turn has ended with the second
        // team's tackles used up.
        RunUntil(() => ended || foul != null || (turnEnded && match.p2Team.numTackles == 0));
        MessageBus.instance.UserTurnEnded -= onTurnEnded;
        Assert.Equal(0, match.p2Team.numTackles);
        // Exactly one of the three outcomes happens; the turn ends only when Hayato takes the
        // ball, otherwise the runner keeps it, and any reported foul names Hayato.
        Assert.Equal(1, new[] { ended, turnEnded, foul != null }.Count(b => b));
        Assert.Equal(turnEnded, tackler.hasTheBall);
        Assert.Equal(!turnEnded, runner.hasTheBall);
        Assert.True(foul == null || foul.IsFoul && foul.tackler == tackler);
    }

    [Fact]
    public void AnAITackleSwapsTheTwoPlayersAndTheRollsDecideWhoHasTheBall()
    {
        Match match = Kickoff();
        TeamAIController ai = (TeamAIController)match.p1Team.teamController;
        ai.isPaused = true;
        TackleResult foul = null;
        ai.OnFoul += r => foul = r;
        Player tackler = Place(At(match.p1Team, "Hiroshi"), 4, 3), dribbler = Place(At(match.p2Team, "Hayato"), 5, 3, true);
        // Hiroshi on 4,3 tackles Hayato, who carries the ball on 5,3; frames run until the first
        // team's tackle count reaches 0, and one more frame is stepped before the checks.
        new TackleAction(board, tackler, dribbler, "tackle").Execute(ai);
        RunUntil(() => match.p1Team.numTackles == 0);
        Host.Frame();
        // Whatever the rolls, the two players end on each other's squares, exactly one of them has
        // the ball, the tackler is stunned exactly when he lost, and a foul only comes with a lost
        // tackle.
        Assert.Equal(new SquareIndex(5, 3), tackler.index);
        Assert.Equal(new SquareIndex(4, 3), dribbler.index);
        Assert.Equal(tackler.hasTheBall, !dribbler.hasTheBall);
        Assert.Equal(tackler.hasTheBall, !tackler.isStunned);
        Assert.True(foul == null || !tackler.hasTheBall);
    }

    [Fact]
    public void AnAIDribbleTakesTheCarrierPastTheTacklerUnlessTheTackleWins()
    {
        Match match = Kickoff();
        TeamAIController ai = (TeamAIController)match.p1Team.teamController;
        ai.isPaused = true;
        Player dribbler = Place(At(match.p1Team, "Hiroshi"), 4, 3, true), tackler = Place(At(match.p2Team, "Hayato"), 5, 3);
        int moves = dribbler.numMoves;
        // Hiroshi dribbles past Hayato; the squares swap as with a tackle, one move is spent, and
        // the dribbler is stunned exactly when he loses the ball.
        new DribbleAction(board, dribbler, tackler, "dribble").Execute(ai);
        RunUntil(() => match.p2Team.numTackles == 0);
        Host.Frame();
        Assert.Equal(new SquareIndex(5, 3), dribbler.index);
        Assert.Equal(new SquareIndex(4, 3), tackler.index);
        Assert.Equal(dribbler.hasTheBall, !tackler.hasTheBall);
        Assert.Equal(dribbler.hasTheBall, !dribbler.isStunned);
        Assert.Equal(moves - 1, dribbler.numMoves);
    }

    [Fact]
    public void APassToAnEmptySquareShowsItsPowerAndLeavesTheBallLooseThere()
    {
        Match match = Kickoff();
        ScorecardBase scorecard = PowerScorecard();
        Player passer = Place(At(match.p1Team, "Hiroshi"), 4, 3, true);
        PassData pass = new PassData { passer = passer, passToIndex = new SquareIndex(4, 4), abilityData = AbilityDatabase.RetrieveAbilityData("pass") };
        // The roll is built from the passer's PassParam plus the ability's power, for his team.
        pass.passRandomValue = new ActionMenuRandomParamValue(passer.PassParam + pass.abilityData.power, passer.team);
        bool ended = false;
        board.ball.OnPassEnded += (success, turnOver, offside) => ended = true;
        new PassController(scorecard, passer, board).PassTo(pass);
        // PassController shows the team's power item at once with the rolled value; the item is
        // hidden again once the pass has ended.
        Assert.True(scorecard.p1PowerItem.gameObject.activeSelf);
        Assert.Equal(pass.passRandomValue.randomValue.ToString(), scorecard.p1PowerItem.powerValueLabel.text);
        // The test sends the PassHit event of the passer's clip itself, then steps frames until
        // OnPassEnded fires.
        passer.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        RunUntil(() => ended);
        Assert.True(passer.hasPassed);
        // The ball ends loose on the target square, held by neither team.
        Assert.False(match.p1Team.hasTheBall || match.p2Team.hasTheBall);
        Assert.Equal(pass.passToIndex, board.ball.Index);
        Assert.True(board.isBallOnSquare(pass.passToIndex));
        Assert.False(scorecard.p1PowerItem.gameObject.activeSelf);
    }

    [Fact]
    public void APassSpentByACrowdedCornerRollsOnToASquareNearIt()
    {
        Match match = Kickoff();
        match.p1Team.teamConfig.level = 0; // the keeper's pass rolls 24 to 40: spent on its four squares
        Player keeper = Place(At(match.p1Team, "Takumi"), 5, 0, true);
        foreach (var (name, x, y) in new[] { ("Daiki", 1, 2), ("Tatsuya", 2, 1), ("Naoki", 2, 0), ("Hiroshi", 3, 0) }) Place(At(match.p1Team, name), x, y);
        SquareIndex corner = new SquareIndex(1, 0); // with Kenta on 1-1 no square within two of it is clear
        PassData pass = new PassData { passer = keeper, passToIndex = corner, abilityData = AbilityDatabase.RetrieveAbilityData("pass") };
        pass.passRandomValue = new ActionMenuRandomParamValue(keeper.PassParam + pass.abilityData.power, keeper.team);
        bool ended = false;
        board.ball.OnPassEnded += (success, turnOver, offside) => ended = true;
        new PassController(PowerScorecard(), keeper, board).PassTo(pass);
        keeper.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        RunUntil(() => ended);
        // The spent pass still leaves the ball on the board, on some square within two of the
        // corner.
        Assert.Contains(board.ball.Index, board.RetrieveIndexListInRadius(corner, 2, false));
        Assert.True(board.isBallOnSquare(board.ball.Index));
    }

    static ScorecardBase PowerScorecard()
    {
        // Builds a scorecard with a power item for each side, each with its own power, value and
        // ability-name labels; the pass tests hand it to PassController, which shows the roll on
        // p1PowerItem.
        ScorecardBase scorecard = new GameObject("scorecard").AddComponent<ScorecardBase>();
        foreach (bool left in new[] { true, false })
        {
            PlayerActionPowerItem item = new GameObject("power").AddComponent<PlayerActionPowerItem>();
            item.powerLabel = item.gameObject.AddComponent<Text>();
            item.powerValueLabel = new GameObject("value").AddComponent<Text>();
            item.abilityNameLabel = new GameObject("name").AddComponent<Text>();
            if (left) scorecard.p1PowerItem = item; else scorecard.p2PowerItem = item;
        }
        return scorecard;
    }

    [Fact]
    public void APassIsLessLikelyToArriveWithAnOpponentInLine()
    {
        Match match = Kickoff();
        Player passer = Place(At(match.p1Team, "Hiroshi"), 4, 3, true);
        // Ren is first put on 8,5, beyond the target, so the first rate is taken with him out of
        // the line from 4,3 to 6,4.
        Place(At(match.p2Team, "Ren"), 8, 5);
        // Naoki, the receiver, stands on 6,4.
        Place(At(match.p1Team, "Naoki"), 6, 4);
        SquareIndex from = passer.index, to = new SquareIndex(6, 4);
        float clear = RateCalculator.RetrievePassSuccessRateNonZero(board, from, to, passer, "pass", false);
        // Ren then moves onto 5,4, between passer and receiver; he must be among the blockers of
        // that line, and the rate must drop below the clear one.
        Player blocker = Place(At(match.p2Team, "Ren"), 5, 4);
        List<SquareIndex> line = board.RetrieveSquareListInLine(from, to);
        Assert.Contains(blocker, RateCalculator.RetrieveBlockOpponentListByAbility(board, passer, line, AbilityDatabase.RetrieveAbilityData("pass"), false));
        Assert.True(RateCalculator.RetrievePassSuccessRateNonZero(board, from, to, passer, "pass", false) < clear);
    }

    [Fact]
    public void APushedPlayerSlidesToTheNewSquareAndIsStunned()
    {
        Match match = Kickoff();
        Player player = At(match.p2Team, "Ren");
        // The target square is one lower in y than Ren's starting square.
        SquareIndex from = player.index, to = new SquareIndex(from.x, from.y - 1);
        player.PushToIndex(to);
        // The board records him on the new square at once, before any frame runs; his transform
        // has reached the square by the time he is stunned.
        Assert.Same(player, board.RetrievePlayerOnSquare(to));
        RunUntil(() => player.isStunned);
        Assert.Equal(board.IndexToWorld(to), player.transform.position);
    }

    [Fact]
    public void ATeleportPaysItsCostMovesThePlayerAndPicksUpALooseBall()
    {
        Match match = Kickoff();
        Player player = At(match.p1Team, "Kenta");
        SquareIndex to = new SquareIndex(5, 0);
        // The ball is laid loose on 5,0 first, so the teleport lands on it.
        board.setBallOnSquare(to);
        AbilityData teleport = AbilityDatabase.RetrieveAbilityData("teleport");
        int sp = player.playerConfig.playerCondition.SP, ap = player.playerConfig.playerCondition.AP, moves = player.numMoves;
        bool ended = false;
        new TeleportController(gameCamera, player, null, board).TeleportTo(teleport, to, true, () => ended = true);
        RunUntil(() => ended);
        Assert.Equal(to, player.index);
        Assert.Same(player, board.RetrievePlayerOnSquare(to));
        Assert.True(player.hasTheBall);
        Assert.Equal(moves - 1, player.numMoves);
        // A teleport costs one move plus both SP and AP; the test only checks that each of these
        // dropped.
        Assert.True(player.playerConfig.playerCondition.SP < sp && player.playerConfig.playerCondition.AP < ap);
    }

    [Fact]
    public void ABarrierCoversItsSquaresAndAStatusAbilityIsSetOnTheCaster()
    {
        Match match = Kickoff();
        Player player = At(match.p1Team, "Tatsuya");
        SquareIndex at = new SquareIndex(5, 2);
        int sp = player.playerConfig.playerCondition.SP;
        bool ended = false;
        Assert.True(board.CanCastBarrierAbilityOnIndex(at));
        new AbilityController(board).Execute(new CastAbilityData(player, at, AbilityDatabase.RetrieveAbilityData("barrier")), () => ended = true);
        // The barrier finishes within Execute, because ended is already true without any frame
        // being stepped.
        Assert.True(ended);
        // Every square that RetrieveBarrierIndexList gives for 5,2 carries a barrier, and a second
        // barrier can no longer be cast there.
        Assert.NotEmpty(board.RetrieveBarrierIndexList(at));
        Assert.All(board.RetrieveBarrierIndexList(at), i => Assert.True(board.HasSquareBarrier(i)));
        Assert.False(board.CanCastBarrierAbilityOnIndex(at));
        Assert.True(player.playerConfig.playerCondition.SP < sp);
        // Haste is cast on the caster's own square with no end callback, and it shows as a status
        // on him.
        new AbilityController(board).Execute(new CastAbilityData(player, player.index, AbilityDatabase.RetrieveAbilityData("haste")), null);
        Assert.True(player.playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Haste));
    }

    static void Click(SquareIndex index)
    {
        // Projects the square's world point to viewport coordinates through the game camera and
        // scales them by the screen size into a mouse position; for example, viewport (0.5, 0.5)
        // on an 800 by 600 screen gives (400, 300).
        Vector3 viewport = gameCamera.cachedCamera.WorldToViewportPoint(board.IndexToWorld(index));
        Input.mousePosition = new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
        // The button is held for one frame and released on the next, so one click spans two
        // frames.
        Input.Press(KeyCode.Mouse0);
        Host.Frame();
        Input.Release(KeyCode.Mouse0);
        Host.Frame();
    }

    [Fact]
    public void ATeleportCursorGoesToAClickedSquareInRangeConfirmsOnASecondClickAndCancelsOutside()
    {
        Match match = Kickoff();
        Player player = At(match.p1Team, "Kenta");
        TeleportCursor cursor = new GameObject("teleportCursor").AddComponent<TeleportCursor>();
        SquareIndex clicked = SquareIndex.zero;
        bool cancelled = false;
        // OnClick fires only on the confirming click, so clicked stays at zero until the second
        // click on the same square.
        cursor.OnClick += index => clicked = index;
        cursor.OnCancel += () => cancelled = true;
        // Range 3 around Kenta; 3,0 lies within it, while the click on 8,6 further down falls
        // outside and cancels.
        cursor.Init(board, player, 3);
        SquareIndex target = new SquareIndex(3, 0);
        Click(target);
        Assert.Equal(target, cursor.currentIndex);
        Assert.Equal(SquareIndex.zero, clicked);
        Click(target);
        Assert.Equal(target, clicked);
        Assert.False(cancelled);
        Click(new SquareIndex(8, 6));
        Assert.True(cancelled);
    }

    [Fact]
    public void TheBoardCursorGoesToAClickedSquareAndTellsOwnPlayersFromOpponents()
    {
        Match match = Kickoff();
        Cursor cursor = new GameObject("cursor").AddComponent<Cursor>();
        cursor.tickSprite = new Sprite();
        cursor.crossSprite = new Sprite();
        cursor.emptySprite = new Sprite();
        cursor.insideSpriteRenderer = cursor.gameObject.AddComponent<SpriteRenderer>();
        List<SquareIndex> clicks = new List<SquareIndex>();
        cursor.onClick += clicks.Add;
        // The cursor starts on 5,3 for the first team; its inside sprite shows a tick over an own
        // player, a cross over an opponent and the empty sprite over a free square.
        cursor.Init(board, match.p1Team, new SquareIndex(5, 3));
        Player own = At(match.p1Team, "Tatsuya"), opponent = At(match.p2Team, "Kaito");
        Click(own.index);
        Assert.Equal(own.index, cursor.index);
        Assert.Same(cursor.tickSprite, cursor.insideSpriteRenderer.sprite);
        Click(opponent.index);
        Assert.Same(cursor.crossSprite, cursor.insideSpriteRenderer.sprite);
        Click(new SquareIndex(5, 3));
        Assert.Same(cursor.emptySprite, cursor.insideSpriteRenderer.sprite);
        // Unlike the teleport cursor and the move arrow, this cursor reports every click, each on
        // the first press.
        Assert.Equal(new[] { own.index, opponent.index, new SquareIndex(5, 3) }, clicks);
    }

    static GameObject ArrowPrefab()
    {
        MoveArrowTile tile = new GameObject("arrow").AddComponent<MoveArrowTile>();
        tile.tile = new GameObject("tile");
        tile.tileShadow = new GameObject("shadow");
        return tile.gameObject;
    }

    [Fact]
    public void TheMoveArrowDrawsThePathToAClickedSquareHandsItOnOnASecondClickAndCancelsOutOfReach()
    {
        Match match = Kickoff();
        Player player = At(match.p1Team, "Kenta");
        MoveArrow arrow = new GameObject("moveArrow").AddComponent<MoveArrow>();
        arrow.arrow01Prefab = ArrowPrefab();
        arrow.arrow02Prefab = ArrowPrefab();
        arrow.arrow03Prefab = ArrowPrefab();
        List<SquareIndex> path = null;
        bool cancelled = false;
        arrow.onClick += p => path = p;
        arrow.onCancel += () => cancelled = true;
        // The arrow works within the player's move reach, and each of its three tile prefabs has a
        // tile object and a shadow object.
        arrow.Init(board, player, player.MoveNumSquares);
        SquareIndex target = new SquareIndex(3, 1);
        Click(target);
        Assert.Equal(target, arrow.currentIndex);
        Assert.Null(path);
        Click(target);
        // The confirmed path equals the one PathTo finds inside the same reach; 6,1 lies out of
        // reach, so a click there cancels.
        Assert.Equal(PathTo(player, 3, 1), path);
        Click(new SquareIndex(6, 1));
        Assert.True(cancelled);
    }

    static string[] Texts<T>(Component list, System.Func<T, string> text) where T : Component
    {
        // Collects one string for each component of type T under list, in the order
        // GetComponentsInChildren returns them.
        return list.GetComponentsInChildren<T>().Select(text).ToArray();
    }

    [Fact]
    public void TheActionMenuListsAbilitiesWithTheirCostsTheOpponentsInTheWayWithTheirRatesTheStatusesAndABlockersRoll()
    {
        // Starts a full game with the user playing and rebinds the static board and camera to it,
        // so that Click projects through this game's camera.
        Game game = MatchTests.Start(TeamMode.User);
        Match match = game.match;
        board = game.board;
        gameCamera = game.gameCamera;
        // The camera is set top-down, 10 above the rig, as in Kickoff.
        gameCamera.cachedCamera.transform.localPosition = new Vector3(0, 10, 0);
        gameCamera.cachedCamera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        foreach (BoardSquare square in board.GetComponentsInChildren<BoardSquare>())
        {
            // The squares get the same collider and layer that Kickoff gives its own squares,
            // before any click is made.
            square.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
            square.gameObject.layer = LayerMask.NameToLayer("BoardLayer");
        }
        // Through reflection, every BoardDatabase field whose name starts with "square" gets a
        // fresh icon prefab.
        foreach (System.Reflection.FieldInfo field in typeof(BoardDatabase).GetFields().Where(field => field.Name.StartsWith("square"))) field.SetValue(board.boardDatabase, IconPrefab());
        PlayerActionMenu menu = game.actionMenu;
        GameObject playerItem = Prefabs.Asset<PlayerListActionMenuItem>().gameObject;
        Singleton<EntityDatabase>.Instance.cursor3DPrefab = Prefabs.Asset<Cursor3D>().gameObject;
        menu.noActionCursorPrefab = Prefabs.Asset<NoActionCursor>().gameObject;
        menu.actionPassMenu.passArrowPrefab = Prefabs.Asset<PassArrow>().gameObject;
        menu.actionShootMenu.shootArrowPrefab = Prefabs.Asset<ShootArrow>().gameObject;
        foreach (ShootArrowTile tile in menu.actionShootMenu.shootArrowPrefab.GetComponentsInChildren<ShootArrowTile>(true)) tile.tile.AddComponent<MeshFilter>();
        // The same list-item prefab serves the blocker lists of the pass, shoot and auto-block
        // menus.
        menu.actionPassMenu.blockerItemPrefab = menu.actionShootMenu.blockerItemPrefab = menu.actionAutoBlockMenu.blockerItemPrefab = playerItem;
        // There is a single status icon under the status panel, and the poison sprite is loaded
        // from Resources into the menu database.
        menu.playerActionStatus.icons = new[] { new GameObject("icon").AddComponent<Image>() };
        menu.playerActionStatus.icons[0].transform.SetParent(menu.playerActionStatus.transform);
        Sprite poison = Singleton<GameUIMenuDatabase>.Instance.poisonIcon = Resources.Load<Sprite>("poisonIcon");
        // The VS overlay and the turn overlay are played through before play starts.
        MatchTests.Animated<VSOverlay>();
        MatchTests.Animated<PlayerTurnOverlay>();

        Player idle = At(match.p1Team, "Kenta");
        // Kenta's move is ended; clicking him still opens the menu, and a click on 5,5 closes it
        // again.
        idle.EndCurrentMove(0);
        Click(idle.index);
        Assert.True(menu.gameObject.activeSelf);
        Click(new SquareIndex(5, 5));
        Assert.False(menu.gameObject.activeSelf);

        Player passer = At(match.p1Team, "Tatsuya"), near = At(match.p2Team, "Ren"), far = At(match.p2Team, "Hayato");
        // The current carrier loses the ball so that Tatsuya can be given it on 2,3 and poisoned;
        // Ren stands on 3,3 and Hayato on 4,3, both on row 3 toward the target.
        match.p1Team.playerWithTheBall.RemoveBall();
        Place(passer, 2, 3, true).SetStatus(StatusEffect.Poison);
        Place(near, 3, 3);
        Place(far, 4, 3);
        Click(passer.index);
        // Selecting the poisoned carrier shows the poison sprite on the first status icon.
        Assert.Same(poison, menu.playerActionStatus.icons[0].sprite);
        Assert.True(menu.playerActionStatus.icons[0].gameObject.activeSelf);

        menu.passButton.button.onClick.Invoke();
        AbilityData[] passes = { AbilityDatabase.RetrieveAbilityData("pass"), AbilityDatabase.RetrieveAbilityData("toxicPass") };
        // Each pass ability row reads the upper-cased name, then the SP the passer would pay, a
        // slash and the AP; for example, costs of 3 SP and 2 AP give PASS3/2.
        Assert.Equal(passes.Select(ability => ability.name.ToUpper() + passer.RetrieveAbilitySP(ability) + "/" + passer.RetrieveAbilityAP(ability)),
            Texts<ListBoxItem>(menu.actionPassMenu, item => item.itemName.text + item.itemSp.text + "/" + item.itemAp.text));
        SquareIndex to = new SquareIndex(5, 3);
        Click(to);
        // With 5,3 as target and the second row, toxicPass, chosen, Ren and then Hayato are
        // listed, each with his block rate followed by a percent sign.
        menu.actionPassMenu.GetComponentsInChildren<ListBoxItem>()[1].button.onClick.Invoke();
        Host.Frame();
        Assert.Same(passes[1], menu.actionPassMenu.currentAbility);
        Assert.Equal(new[] { near, far }.Select(p => p.playerConfig.ShortName + RateCalculator.RetrieveBlockRate(passer.PassParam, passes[1], board.RetrieveSquareListInLine(passer.index, to), p) + "%"),
            Texts<PlayerListActionMenuItem>(menu.actionPassMenu, item => item.player.playerConfig.ShortName + item.paramValue.label.text));

        // The passer is selected again and shoots at the square RetrieveGoalSquareIndex(false)
        // gives; the PassHit event is sent by hand, then frames run until the auto-block menu
        // opens.
        Click(passer.index);
        menu.shootButton.button.onClick.Invoke();
        Click(board.RetrieveGoalSquareIndex(false));
        passer.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        RunUntil(() => menu.actionAutoBlockMenu.gameObject.activeInHierarchy);
        PlayerListActionMenuItem roll = menu.actionAutoBlockMenu.GetComponentInChildren<PlayerListActionMenuItem>();
        // Ren, the nearer of the two, is the first to block.
        Assert.Same(near, roll.player);
        List<int> rolled = new List<int>();
        // The roll label is read on each frame while the menu stays open; every reading must lie
        // in Ren's BlockParam range, more than two distinct values show that it rolls, and the
        // last reading must be the one left on his team's scorecard power item.
        for (int frame = 0; frame < 600 && menu.actionAutoBlockMenu.gameObject.activeInHierarchy; frame++)
        {
            rolled.Add(int.Parse(roll.paramValue.label.text));
            Host.Frame();
        }
        Assert.All(rolled, value => Assert.InRange(value, (int)(near.BlockParam * GameConfig.minRandomValue), (int)(near.BlockParam * GameConfig.maxRandomValue)));
        Assert.True(rolled.Distinct().Count() > 2);
        Assert.Equal(rolled.Last().ToString(), game.scorecard.RetrieveTeamPowerItem(near.team).powerValueLabel.text);
    }

    /// <summary>A match scene with the overlays that a shot shows.</summary>
    static Game ShotScene()
    {
        Game game = MatchTests.Start();
        // Adds sounds and the ability, save, goal and post overlay prefabs that a shot can show to
        // the started game.
        Prefabs.Sounds();
        GameUIMenuDatabase menus = Singleton<GameUIMenuDatabase>.Instance;
        menus.abilityOverlayPrefab = Prefabs.Make<AbilityOverlay>().gameObject;
        menus.saveSceneOverlayPrefab = Prefabs.Make<SaveSceneOverlay>(typeof(AnimationEventHandler), typeof(Animator)).gameObject;
        menus.goalSceneOverlayPrefab = Prefabs.Make<GoalSceneOverlay>().gameObject;
        menus.ballHitPostSceneOverlayPrefab = Prefabs.Make<BallHitPostSceneOverlay>(typeof(AnimationEventHandler)).gameObject;
        return game;
    }

    /// <summary>The shooter's clip reaches the ball, then frames run until done, each ending the keeper's catch, the ball's control and the shown overlays' clips; tells whether the ball hit the post.</summary>
    static bool Shoot(Game game, Player shooter, Player keeper, SquareIndex to, string abilityId, System.Func<bool> done)
    {
        ShootData shot = new ShootData { shooter = shooter, keeper = keeper, shootToIndex = to, abilityData = AbilityDatabase.RetrieveAbilityData(abilityId) };
        // The roll is built as for a pass, from ShootParam plus the ability's power.
        shot.shootRandomValue = new ActionMenuRandomParamValue(shooter.ShootParam + shot.abilityData.power, shooter.team);
        new ShootController(game.scorecard, shooter, game.board).ShootTo(shot);
        shooter.playerAnimator.GetComponent<AnimationHandler>().animationEnded(PlayerAnimationEventIds.PassHit);
        bool hitPost = false;
        for (int frame = 0; frame < 600 && !done(); frame++)
        {
            Host.Frame();
            // When the catch clip has played, the test ends it by sending DispatchOnCatchEnd to
            // the keeper's animator object; the ball's control clip is ended the same way.
            if (keeper.playerAnimator.GetComponent<Animator>().lastPlayedState == PlayerAnimationIds.Catch) keeper.playerAnimator.gameObject.SendMessage("DispatchOnCatchEnd");
            if (game.ball.GetComponent<Animator>().lastPlayedState == BallAnimationNames.BallControl_Animation) game.ball.GetComponent<AnimationHandler>().animationEnded(BallAnimationNames.BallControl_Animation);
            foreach (UIMenu overlay in new UIMenu[] { MatchTests.Shown<AbilityOverlay>(), MatchTests.Shown<ShootSceneOverlay>(), MatchTests.Shown<SaveSceneOverlay>(), MatchTests.Shown<BallHitPostSceneOverlay>() }.Where(o => o != null))
            {
                // If the post overlay is shown on any frame, the shot counts as hitting the post;
                // every shown overlay gets OnAnimationEnded on each frame.
                hitPost |= overlay is BallHitPostSceneOverlay;
                overlay.SendMessage("OnAnimationEnded");
            }
            // The goal overlay, when shown, is ended with EndAnimation instead.
            if (MatchTests.Shown<GoalSceneOverlay>() != null) MatchTests.Shown<GoalSceneOverlay>().SendMessage("EndAnimation");
        }
        return hitPost;
    }

    [Fact]
    public void AfterTheBallHitsThePostTheKeeperIsBackOnHisSquareWhenPlayGoesOn()
    {
        Game game = ShotScene();
        Match match = game.match;
        // The first team is raised to its maximum level, and its best shooter by ShootParam stands
        // diagonally in front of the keeper's square, aiming at the square one above it in y.
        match.p1Team.teamConfig.level = match.p1Team.teamConfig.maxLevel;
        Player shooter = match.p1Team.FieldPlayerList.OrderBy(p => p.ShootParam).Last(), keeper = match.p2Team.GK;
        SquareIndex home = keeper.index, post = new SquareIndex(home.x, home.y + 1);
        Place(shooter, home.x - 1, home.y - 1, true);
        bool? keeperBack = null;
        // keeperBack stays null until OnShotEnded fires; it then records whether both the board
        // and the keeper put him on his home square, which also ends the frame loop.
        game.ball.OnShotEnded += (goal, turnOver) => keeperBack = game.board.RetrievePlayerOnSquare(home) == keeper && keeper.index == home;
        UnityEngine.Random.InitState(12); // rolls in which the keeper misses and the ball hits the post
        // Shoot must report the post overlay, and the keeper must be back home when the shot ends.
        Assert.True(Shoot(game, shooter, keeper, post, "shoot", () => keeperBack != null));
        Assert.True(keeperBack);
    }

    [Fact]
    public void AHelixShotAtASteepAngleEndsOnItsLastSquare()
    {
        Game game = ShotScene();
        Match match = game.match;
        // The best shooter stands on 8,0 and aims at 10,4; the save handler records the square
        // under the ball when the keeper saves.
        Player shooter = Place(match.p1Team.FieldPlayerList.OrderBy(p => p.ShootParam).Last(), 8, 0, true), keeper = match.p2Team.GK;
        SquareIndex target = new SquareIndex(10, 4);
        SquareIndex? saveSquare = null;
        bool ended = false;
        game.ball.OnShotEnded += (goal, turnOver) => ended = true;
        game.actionMenu.actionAutoCatchMenu.OnSave += save => saveSquare = game.board.WorldToIndex(game.ball.transform.position);
        Shoot(game, shooter, keeper, target, "helixShot", () => ended);
        // The save must happen on the target, the helix shot's last square, and the shot must end.
        Assert.Equal(target, saveSquare);
        Assert.True(ended);
    }
}
