/*
 * Plays the tutorial scene without a real scene or devices. OpenTutorial boots a fresh save,
 * builds every prefab, menu and camera the Tutorial instantiates, and only then activates the
 * Tutorial. The helpers drive it: Click presses the mouse across frames, Tap calls the active
 * board cursor's handler directly, Point clicks the screen position of a square, Clip sends
 * animation-end events, and Frames advances time. Watch records who stands where each time the
 * lesson opens a part or a message, so the tests can check the board at each step of a lesson. The
 * tests cover the lesson list, playing every lesson to its end, the completion flags in the save
 * and quitting back to Main.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>The match the player was about to play when the tutorial opened.</summary>
    private static Match nextMatch;

    /// <summary>Boots, sets the prefabs the tutorial scene instantiates and opens the scene's Tutorial.</summary>
    internal static Tutorial OpenTutorial(bool onPad = false, params string[] done)
    {
        GameBoot.Fresh();
        GameBoot.Boot();
        GameConfig.gameSaveId = "GameSave01";
        Singleton<GameDataManager>.Instance.CreateGameSaveData("GameSave01");
        // Each id in done is stored as true before the scene opens. For example, TutorialMove and
        // TutorialShoot make the first test expect ticks on the move and shoot rows.
        foreach (string id in done) UserDataStore.StoreValue(GameConfig.gameSaveId, id, true, true);
        // The tutorial puts its own match in place of this one while it runs. After quitting to
        // Main, the move test expects this same object to be current again.
        MatchManager.instance.currentMatch = nextMatch = new Match();
        // For the pad case, GUIManager is created first, then a joystick is named and a pad button
        // is held for one frame. After this the list test expects the first open lesson to be
        // selected.
        if (onPad)
        {
            _ = GUIManager.Instance;
            Input.SetJoystickNames("Xbox Controller");
            Input.Press(KeyCode.Joystick1Button1);
            Host.Frame();
            Input.Release(KeyCode.Joystick1Button1);
        }

        Prefabs.Sounds();
        BoardDatabase boardDatabase = Prefabs.Make<BoardDatabase>();
        // Gives the square prefab its BoardSquare, a flat 1 by 0.1 by 1 collider and the
        // BoardLayer layer.
        boardDatabase.boardSquarePrefab.AddComponent<BoardSquare>();
        boardDatabase.boardSquarePrefab.AddComponent<BoxCollider>().size = new Vector3(1, 0.1f, 1);
        boardDatabase.boardSquarePrefab.layer = LayerMask.NameToLayer("BoardLayer");
        // The tick and the cross share one inactive SquareIcon object.
        boardDatabase.squareTickPrefab = boardDatabase.squareCrossPrefab = Prefabs.Make<SquareIcon>(false).gameObject;
        Board board = Prefabs.Make<Board>();
        board.boardDatabase = boardDatabase;
        EntityDatabase entities = Singleton<EntityDatabase>.Instance;
        entities.sevenASideBoardPrefab = board.gameObject;
        entities.cursorPrefab = new GameObject("Cursor");
        entities.cursorPrefab.SetActive(false);
        Prefabs.Fill(entities.cursorPrefab.AddComponent<Cursor>());
        entities.dustFXPrefab = new GameObject("dust");
        entities.cursor3DPrefab = Prefabs.Make<Cursor3D>(false).gameObject;
        EntityManager.Instance.ballPrefab = Prefabs.Make<Ball>(typeof(BallAnimator), typeof(Animator), typeof(AnimationHandler), typeof(RotateWithCamera)).gameObject;
        Player player = Prefabs.Make<Player>(typeof(RotateWithCamera));
        GameObject sprite = new GameObject("sprite");
        sprite.transform.SetParent(player.transform);
        // Adds each of the five components to the sprite child and fills each with
        // Prefabs.Fill(..., 1); the player's spriteBuilder then points at the PlayerBuilder among
        // them.
        foreach (Type type in new[] { typeof(Animator), typeof(AnimationHandler), typeof(TeleportAnimator), typeof(PlayerBuilder), typeof(PlayerAnimator) }) Prefabs.Fill(Prefabs.Add(sprite, type), 1);
        player.spriteBuilder = sprite.GetComponent<PlayerBuilder>();
        // One prefab serves as both the outfield player prefab and the goalkeeper prefab.
        EntityManager.Instance.playerPrefab = EntityManager.Instance.gkPrefab = player.gameObject;
        Singleton<GameUIMenuDatabase>.Instance.scorecardBasePrefab = Prefabs.Make<ScorecardBase>().gameObject;
        PlayerActionMenu actionMenu = Prefabs.Make<PlayerActionMenu>();
        actionMenu.actionDribbleMenu.cursorPrefab = Prefabs.Make<TackleAndDribbleCursor>(false).gameObject;
        actionMenu.actionAbilitiesMenu.abilityCursorPrefab = Prefabs.Make<AbilityCursor>(false).gameObject;
        actionMenu.actionAutoBlockMenu.blockerItemPrefab = Prefabs.Asset<PlayerListActionMenuItem>().gameObject;
        GameObject abilityItem = Prefabs.Asset<ListBoxItem>(typeof(Button)).gameObject;
        // Passing true includes inactive children, so every ability submenu gets the same row
        // prefab; Choose later clicks the buttons of these rows.
        foreach (ActionAbilityMenu part in actionMenu.GetComponentsInChildren<ActionAbilityMenu>(true)) part.abilityItemPrefab = abilityItem;
        Singleton<GameUIMenuDatabase>.Instance.playerActionMenuPrefab = actionMenu.gameObject;

        // The camera rig is a GameCamera root with a child camera 10 units up, turned 90 degrees
        // about x so it looks straight down on the board; Point projects squares through this
        // camera.
        GameObject camera = new GameObject("GameCamera");
        Camera lens = new GameObject("cam").AddComponent<Camera>();
        lens.transform.SetParent(camera.transform);
        lens.transform.localPosition = new Vector3(0, 10, 0);
        lens.transform.localRotation = Quaternion.Euler(90, 0, 0);
        new GameObject("cursor").AddComponent<GameCursor>().transform.SetParent(camera.transform);
        camera.AddComponent<CameraProjectionChange>();

        TutorialActionListMenu list = Prefabs.Make<TutorialActionListMenu>();
        list.itemButtonPrefab = Prefabs.Make<TutorialItemButton>(typeof(Button)).gameObject;
        GameObject root = new GameObject("Tutorial");
        // The root stays inactive while its Tutorial is added and wired, so the camera, list and
        // menu references are all set before Unity's Awake runs on activation. The frame after
        // that lets the scene start.
        root.SetActive(false);
        Tutorial tutorial = root.AddComponent<Tutorial>();
        tutorial.gameCamera = camera.AddComponent<GameCamera>();
        tutorial.actionListMenu = list;
        tutorial.tutorialMenu = Prefabs.Make<TutorialMenu>();
        root.SetActive(true);
        Host.Frame();
        return tutorial;
    }

    private static TutorialItemButton Item(string key)
    {
        // Only instantiated rows, named with "(Clone)", are searched, and the row must match the
        // upper-cased localised text; Single throws if no row or several rows match.
        return UnityEngine.Object.FindObjectsOfType<TutorialItemButton>()
            .Single(item => item.gameObject.name.EndsWith("(Clone)") && item.Text == LocalisationManager.Retrieve(key).ToUpper());
    }

    private static void Frames(int count)
    {
        // Each frame passes 0.05, so Frames(100) passes 5 in total.
        for (int i = 0; i < count; i++) Host.Frame(0.05f);
    }

    /// <summary>A mouse click, which also moves the lesson on from a message.</summary>
    private static void Click()
    {
        // Press and release fall on separate frames, so the press is seen on one frame and the
        // release on the next.
        Input.Press(KeyCode.Mouse0);
        Host.Frame();
        Input.Release(KeyCode.Mouse0);
        Host.Frame();
    }

    /// <summary>The board cursor of the lesson clicked on a square.</summary>
    private static void Tap(int x, int y)
    {
        // Skips screen input: it finds the one Cursor with an onClick handler and calls that
        // handler with the square. Single throws if no cursor, or more than one, is waiting for a
        // click.
        UnityEngine.Object.FindObjectsOfType<Cursor>().Single(cursor => cursor.onClick != null).onClick(new SquareIndex(x, y));
    }

    /// <summary>A mouse click on a square of the board, where the game camera shows it once it has settled.</summary>
    private static void Point(Tutorial tutorial, int x, int y)
    {
        // Fifty frames let the camera settle. The square's world position is turned into viewport
        // coordinates from 0 to 1 and scaled to pixels, so a viewport point of (0.5, 0.5) on an
        // 800 by 600 screen clicks at (400, 300). The mouse is put back at zero afterwards.
        Frames(50);
        Vector3 viewport = tutorial.gameCamera.cachedCamera.WorldToViewportPoint(Board().IndexToWorld(new SquareIndex(x, y)));
        Input.mousePosition = new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
        Click();
        Input.mousePosition = Vector3.zero;
    }

    /// <summary>Chooses an ability in an action menu: a click on its row.</summary>
    private static void Choose(ActionAbilityMenu menu, string abilityId)
    {
        // Invokes the row button's onClick directly, then checks that the menu took that ability
        // as current.
        menu.GetComponentsInChildren<ListBoxItem>().Single(item => item.abilityData.id == abilityId).button.onClick.Invoke();
        Assert.Equal(abilityId, menu.currentAbility.id);
    }

    private static Board Board()
    {
        // The board clone the tutorial instantiated, not the prefab.
        return UnityEngine.Object.FindObjectsOfType<Board>().Single(board => board.gameObject.name.EndsWith("(Clone)"));
    }

    private static Player On(Tutorial tutorial, int x, int y)
    {
        // Null entries in the player lists are skipped, and the method returns null when nobody
        // stands on the square.
        return tutorial.match.p1Team.playerList.Concat(tutorial.match.p2Team.playerList)
            .SingleOrDefault(player => player != null && player.index == new SquareIndex(x, y));
    }

    /// <summary>Who stands where (and who has the ball) when each part or message of the lesson opens.</summary>
    private static System.Collections.Generic.Dictionary<string, string> Watch(Tutorial tutorial)
    {
        var seen = new System.Collections.Generic.Dictionary<string, string>();
        // For each event id it stores a space-joined "id@index" list of all players, team one
        // first, with "+ball" on whoever holds the ball. When the same id fires again, its entry
        // is overwritten, so a later part replaces the earlier record.
        Action<string> look = id => seen[id] = string.Join(" ", tutorial.match.p1Team.playerList.Concat(tutorial.match.p2Team.playerList)
            .Where(player => player != null).Select(player => player.playerConfig.id + "@" + player.index + (player.hasTheBall ? "+ball" : "")));
        tutorial.tutorialMenu.onEnd += look;
        tutorial.tutorialMenu.OnMessageAction += look;
        return seen;
    }

    /// <summary>An animation clip reaching its event: what Unity sends to the handlers and overlays by name.</summary>
    private static void Clip(string id)
    {
        // Every AnimationHandler gets animationEnded with the id and every UIMenu gets
        // OnAnimationEnded; then 100 frames let the lesson react.
        foreach (AnimationHandler handler in UnityEngine.Object.FindObjectsOfType<AnimationHandler>()) handler.animationEnded(id);
        foreach (UIMenu overlay in UnityEngine.Object.FindObjectsOfType<UIMenu>()) overlay.SendMessage("OnAnimationEnded");
        Frames(100);
    }

    [Fact]
    public void TheListTicksDoneLessonsSelectsTheFirstOpenOneOnThePadAndIsLockedDuringALesson()
    {
        Tutorial tutorial = OpenTutorial(true, "TutorialMove", "TutorialShoot");
        string[] keys = { "move", "pass", "shoot", "tackle", "dribble", "abilities" };

        // Rows are ordered from top to bottom by their local y, so their order matches keys.
        TutorialItemButton[] items = UnityEngine.Object.FindObjectsOfType<TutorialItemButton>()
            .Where(item => item.gameObject.name.EndsWith("(Clone)")).OrderByDescending(item => item.transform.localPosition.y).ToArray();
        Assert.Equal(keys.Select(key => LocalisationManager.Retrieve(key).ToUpper()), items.Select(item => item.Text));
        Assert.Equal(new[] { true, false, true, false, false, false }, items.Select(item => item.tick.activeSelf));
        // On the pad, pass is selected because it is the first row not ticked.
        Assert.Same(Item("pass").gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(LocalisationManager.Retrieve("quit").ToUpper(), tutorial.actionListMenu.exitButton.Text);

        // Starting a lesson deactivates every row. Pressing exit during the lesson keeps the
        // tutorial's match current and leaves hasShownTutorial unset, unlike quitting from the
        // list in the move test.
        Item("tackle").onButtonClick();
        Assert.All(items, item => Assert.False(item.isActive));
        tutorial.actionListMenu.exitButton.onButtonClick();
        GameBoot.Frames(2);
        Assert.Same(tutorial.match, MatchManager.instance.currentMatch);
        Assert.False(UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownTutorial));
    }

    [Fact]
    public void TheMoveLessonIsPlayedToItsEndAndTickedInTheListThenQuitLeavesTheTutorial()
    {
        Tutorial tutorial = OpenTutorial();
        Assert.Same(tutorial.match, MatchManager.instance.currentMatch);
        TutorialMenu menu = tutorial.tutorialMenu;
        // Reads the lesson's data as tab-separated lines, keeps the steps whose first column is
        // "Message" and takes their third column, so messages[n] is the lesson's nth message.
        string[] messages = Resources.Load<TextAsset>("Data/Tutorials/TutorialMove").text.Split('\n')
            .Select(line => line.TrimEnd('\r').Split('\t')).Where(step => step[0] == "Message").Select(step => step[2]).ToArray();
        var seen = Watch(tutorial);
        Assert.False(Item("move").isCompleted);

        Item("move").onButtonClick();
        Assert.False(tutorial.actionListMenu.gameObject.activeSelf);
        Assert.Equal(messages[0], menu.messageLabel.text);
        // When the cursor first shows, only Takao stands on the board, at 1-3.
        Assert.Equal("TakaoSekozawa@1-3", seen["CursorShow"]);

        Click();
        Tap(1, 3);
        Assert.Equal(messages[1], menu.messageLabel.text);
        // Every highlighted square must be between 1 and reach squares away from (1,3), counted
        // along x plus y. For example, (3,3) is 2 away, so this move needs a reach of at least 2.
        int reach = On(tutorial, 1, 3).MoveNumSquares;
        Assert.Contains(new SquareIndex(3, 3), Board().ActiveIndexList);
        Assert.All(Board().ActiveIndexList, index => Assert.InRange(Math.Abs(index.x - 1) + Math.Abs(index.y - 3), 1, reach));
        Tap(3, 3);
        Frames(100);
        Click();
        Assert.Equal(messages[2], menu.messageLabel.text);
        Assert.Equal("TakaoSekozawa@3-3", seen["Move_02"]);
        // The second CursorShow overwrites the first: Takao is back on 1-3 with the ball and Meiji
        // stands on 2-4.
        Assert.EndsWith("TakaoSekozawa@1-3+ball MeijiSugawara@2-4", seen["CursorShow"]);
        Assert.Equal(new[] { "TakaoSekozawa", "MeijiSugawara" },
            tutorial.match.p1Team.playerList.Concat(tutorial.match.p2Team.playerList).Select(player => player.playerConfig.id));

        Click();
        Tap(1, 3);
        Tap(3, 3);
        Frames(150);
        Assert.Equal(messages[3], menu.messageLabel.text);
        Assert.StartsWith("TakaoSekozawa@3-3+ball", seen["MoveEnd_02"]);
        Click();
        // Two clicks pass messages[4] and land on messages[5].
        Click();
        Assert.Equal(messages[5], menu.messageLabel.text);
        Click();
        Tap(1, 3);
        Tap(3, 3);
        Frames(150);
        Assert.Equal(messages[6], menu.messageLabel.text);
        Assert.EndsWith("TakaoSekozawa@3-3+ball MeijiSugawara@2-4", seen["MoveEnd_03"]);

        // The last click ends the lesson. The list comes back with move ticked, TutorialMove is
        // stored and nobody is left on 3,3.
        Click();
        Assert.True(tutorial.actionListMenu.gameObject.activeSelf);
        Assert.True(Item("move").isCompleted);
        Assert.True(UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, "TutorialMove"));
        Assert.Null(On(tutorial, 3, 3));

        // Keeps the menu database alive across the scene load and gives it a main menu prefab, so
        // quitting can load Main. Two frames later, Main is active, hasShownTutorial is stored and
        // the match saved in nextMatch is current again.
        UnityEngine.Object.DontDestroyOnLoad(Singleton<UIMenuDatabase>.Instance);
        Singleton<UIMenuDatabase>.Instance.mainMenuPrefab = Prefabs.Make<MainMenu>().gameObject;
        Singleton<App>.Instance.sceneToLoadFromTutorial = "Main";
        tutorial.actionListMenu.exitButton.onButtonClick();
        GameBoot.Frames(2);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.True(UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownTutorial));
        Assert.Same(nextMatch, MatchManager.instance.currentMatch);
    }

    [Fact]
    public void ThePassShootTackleDribbleAndAbilitiesLessonsArePlayedToTheirEnds()
    {
        Tutorial tutorial = OpenTutorial();
        var seen = Watch(tutorial);

        Item("pass").onButtonClick();
        Click();
        Tap(1, 3);
        Tap(4, 3);
        // The pass animations' events are sent by hand: the hit, then the control at the receiver.
        Clip("PassHit");
        Clip("ControlEnded");
        Click();
        // When Pass_02 opens, Takao is back on 1-3 without the ball and Hachiro stands on 4-3.
        Assert.StartsWith("TakaoSekozawa@1-3 HachiroAkamazu@4-3", seen["Pass_02"]);
        Assert.DoesNotContain("TakaoSekozawa@1-3+ball", seen["Pass_02"]);
        Click();
        Tap(1, 3);
        Tap(4, 3);
        Clip("PassHit");
        Clip("ControlEnded");
        Click();
        Assert.Contains("PassInactive", seen.Keys);
        Click();
        Assert.True(Item("pass").isCompleted);

        Item("shoot").onButtonClick();
        Click();
        Tap(4, 3);
        Assert.NotEmpty(Board().ActiveIndexList);
        // Every shot target lies beyond x = 6. The first tap on one still leaves squares lit, and
        // only the tap after the next message clears them.
        Assert.All(Board().ActiveIndexList, index => Assert.True(index.x > 6));
        SquareIndex goal = Board().ActiveIndexList[0];
        Tap(goal.x, goal.y);
        Assert.NotEmpty(Board().ActiveIndexList);
        Click();
        UnityEngine.Random.InitState(1); // rolls in which the keeper in the shot's path blocks it
        Tap(goal.x, goal.y);
        Assert.Empty(Board().ActiveIndexList);
        Clip("PassHit");
        // The keeper's catch is ended on every SpriteAnimator before the frames run.
        foreach (SpriteAnimator animator in UnityEngine.Object.FindObjectsOfType<SpriteAnimator>()) animator.DispatchOnCatchEnd();
        Frames(100);
        Assert.Contains("ShootInactive", seen.Keys);
        Click();
        Assert.True(Item("shoot").isCompleted);

        Item("tackle").onButtonClick();
        Click();
        Click();
        // The tackler is moved from 0,3 to 2,3, then chosen again, and must be able to target 3,3.
        Tap(0, 3);
        Tap(2, 3);
        Frames(100);
        Click();
        Tap(2, 3);
        Assert.Contains(new SquareIndex(3, 3), Board().ActiveIndexList);
        Tap(3, 3);
        Clip("PassHit");
        Clip("ControlEnded");
        Click();
        Assert.True(Item("tackle").isCompleted);
        Assert.True(UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, "TutorialTackle"));

        Item("dribble").onButtonClick();
        Click();
        Click();
        Tap(2, 3);
        // In the dribble lesson, selecting the player must leave only the dribble button active in
        // the action menu.
        Assert.Equal(new[] { false, false, false, false, true, false }, new[] { tutorial.actionMenu.moveButton, tutorial.actionMenu.passButton,
            tutorial.actionMenu.shootButton, tutorial.actionMenu.tackleButton, tutorial.actionMenu.dribbleButton, tutorial.actionMenu.cancelButton }.Select(button => button.isActive));
        Click();
        tutorial.actionMenu.dribbleButton.onButtonClick();
        // The dribble target is clicked through the camera and the mouse rather than through Tap.
        Point(tutorial, 3, 3);
        Frames(100);
        // After the dribble, Takao stands on 3,3 with the ball and Meiji is left on 2,3.
        Assert.Equal(("TakaoSekozawa", true), (On(tutorial, 3, 3).playerConfig.id, On(tutorial, 3, 3).hasTheBall));
        Assert.Equal("MeijiSugawara", On(tutorial, 2, 3).playerConfig.id);
        Click();
        Assert.True(Item("dribble").isCompleted);

        Item("abilities").onButtonClick();
        Click();
        Click();
        Tap(2, 3);
        Click();
        tutorial.actionMenu.abilityButton.onButtonClick();
        // Deception is aimed at the caster's own square. Casting it must spend SP, add the
        // Invisible status and play the Invisible layer state.
        Choose(tutorial.actionMenu.actionAbilitiesMenu, "deception");
        Player caster = On(tutorial, 2, 3);
        int sp = caster.playerConfig.playerCondition.SP;
        Point(tutorial, 2, 3);
        Assert.True(caster.playerConfig.playerCondition.SP < sp);
        Assert.True(caster.playerConfig.playerCondition.statusManager.HasStatus(StatusEffect.Invisible));
        Assert.Equal(AlphaLayerAnimationId.Invisible, caster.GetComponentInChildren<Animator>().lastPlayedState);
        Click();
        Assert.True(Item("abilities").isCompleted);

        // After a reboot, the flags of the last two lessons are read back from the save.
        GameBoot.Boot();
        Assert.True(UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, "TutorialDribble"));
        Assert.True(UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, "TutorialAbilities"));
    }
}
