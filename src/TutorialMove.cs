/*
 * Runs the movement lesson. It listens to the tutorial menu for action-end and message ids and
 * rebuilds the board for setups 01, 02 and 03. Meanwhile a TutorialMoveController reports the
 * player's move show, update and end steps, which are passed to the menu as action keys. Each
 * setup writes the shared userP1, aiP1 and ball fields, and endMove destroys whatever they hold,
 * so teardown runs before a rebuild. Init must be called before any event arrives, and End removes
 * both sets of subscriptions before destroying the scene and the controller.
 */
using System;



public class TutorialMove : TutorialAction
{
    // Interface.
    private Board board;
    private Tutorial tutorial;
    private TutorialMenu tutorialMenu;
    private TutorialMoveController controller;
    //

    // Content.
    private Player userP1;
    private Player aiP1;
    private Ball ball;
    /// <summary>
    /// Fixed squares: the user starts at userIndex, the AI at aiIndex, and every setup asks for a
    /// move to indexToMove. Setups 02 and 03 differ in which square is to be avoided.
    /// </summary>
    private SquareIndex userIndex = new SquareIndex(1, 3);
    private SquareIndex aiIndex = new SquareIndex(2, 4);
    private SquareIndex indexToMove = new SquareIndex(3, 3);
    private SquareIndex indexToAvoid_02 = new SquareIndex(2, 2);
    private SquareIndex indexToAvoid_03 = new SquareIndex(2, 3);
    //

    public override void Init(Board board, Team team, Tutorial tutorial, TutorialMenu tutorialMenu)
    {
        this.board = board;
        this.tutorial = tutorial;
        this.tutorialMenu = tutorialMenu;

        // Subscriptions.
        tutorialMenu.onEnd += onActionEnd;
        tutorialMenu.OnMessageAction += onMessageStart;
        //

        controller = new TutorialMoveController();
        controller.Init(tutorial, board, team);
        controller.onMoveShow += onMoveShow;
        controller.OnMoveUpdate += onMoveUpdate;
        controller.onMoveEnd += onMoveEnd;
    }

    /// <summary>
    /// Unsubscribes first so no later menu or controller event reaches this instance after its
    /// objects are gone.
    /// </summary>
    public override void End()
    {
        // Subscriptions.
        tutorialMenu.onEnd -= onActionEnd;
        tutorialMenu.OnMessageAction -= onMessageStart;
        controller.onMoveShow -= onMoveShow;
        controller.OnMoveUpdate -= onMoveUpdate;
        controller.onMoveEnd -= onMoveEnd;
        //

        endMove();
        controller.End();
    }

    // --- Tutorial move init functions. --- //
    private void initMove_01()
    {
        // The first setup has no ball or opponent: the player is created with a null ball and the
        // avoid square is SquareIndex.zero.
        controller.updateData("TakaoSekozawa", indexToMove, SquareIndex.zero);
        controller.setButtonsEnabled(false);

        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userIndex, true, null);
    }
    private void initMove_02()
    {
        controller.updateData("TakaoSekozawa", indexToMove, indexToAvoid_02);
        controller.setButtonsEnabled(false);

        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userIndex, true, ball);
        // AI instantiation.
        aiP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), aiIndex, false, ball);

        // Only setup 02 overrides stats, giving the user dribble 50 against the AI's tackle 15.
        // Setup 03 keeps the values from each player's config.
        userP1.playerConfig.playerCondition.SetParamValue("dribble", 50);
        aiP1.playerConfig.playerCondition.SetParamValue("tackle", 15);

        userP1.GiveBall(true);
        aiP1.Flip(true);
    }
    private void initMove_03()
    {
        controller.updateData("TakaoSekozawa", indexToMove, indexToAvoid_03);
        controller.setButtonsEnabled(false);

        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userIndex, true, ball);
        // AI instantiation.
        aiP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), aiIndex, false, ball);

        userP1.GiveBall(true);
        aiP1.Flip(true);
    }
    //

    // --- Utility functions. --- //
    private void endMove()
    {
        // Each object is checked on its own because setup 01 creates no opponent or ball, and
        // endMove may run before any setup has happened.
        if (userP1 != null)
        {
            UnityEngine.Object.Destroy(userP1.gameObject);
        }

        if (aiP1 != null)
        {
            UnityEngine.Object.Destroy(aiP1.gameObject);
        }

        if (ball != null)
        {
            UnityEngine.Object.Destroy(ball.gameObject);
        }
    }
    //

    // --- Observers. --- //
    public void onMoveShow()
    {
        // Controller callbacks become fixed keys for TutorialMenu.SetAction; the square passed to
        // onMoveUpdate is not forwarded.
        tutorialMenu.SetAction("MoveShow");
    }
    public void onMoveUpdate(SquareIndex index)
    {
        tutorialMenu.SetAction("MoveUpdate");
    }
    public void onMoveEnd()
    {
        tutorialMenu.SetAction("MoveEnd");
    }
    public void onActionEnd(string id)
    {
        // Each menu end id restarts its setup from a cleared board; unknown ids are ignored.
        if (id == "Move_01")
        {
            endMove();
            initMove_01();
        }
        else if (id == "Move_02")
        {
            endMove();
            initMove_02();
        }
        else if (id == "Move_03")
        {
            endMove();
            initMove_03();
        }
    }
    public void onMessageStart(string id)
    {
        switch (id)
        {
            case "CursorShow":
                // Requires a setup to have run, since userP1.index is read here and a null userP1
                // would throw.
                controller.ShowCursor(userP1.index);
                break;
            case "MoveEnd_02":
                endMove();
                break;
            case "MoveStart_03":
                // Builds setup 03 without calling endMove first, unlike the Move_03 path in
                // onActionEnd.
                initMove_03();
                break;
            case "MoveEnd_03":
                endMove();
                break;
        }
    }
    //
}
