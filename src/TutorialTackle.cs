/*
 * Runs the tackling lesson. Unlike the other lessons, Init builds its only setup at once, placing
 * the user away from an opponent who holds the ball. The TutorialTackleController first reports
 * that the user's move has ended. That sends MoveEnd to the menu and shows the cursor at the
 * user's square. The controller then reports the tackle being shown and finished. A menu
 * action-end with Tackle_01 destroys and rebuilds the same setup for a retry.
 */
using System;



public class TutorialTackle : TutorialAction
{
    // Interface.
    private Board board;
    private Tutorial tutorial;
    private TutorialMenu tutorialMenu;
    private TutorialTackleController controller;
    //

    // Content.
    private Player userP1;
    private Player cpuP1;
    private Ball ball;
    /// <summary>
    /// The opponent stands on tackleToIndex, so the tackle target is the ball carrier's own square.
    /// The user starts at playerIndex and is asked to move to moveToIndex.
    /// </summary>
    private SquareIndex playerIndex = new SquareIndex(0, 3);
    private SquareIndex moveToIndex = new SquareIndex(2, 3);
    private SquareIndex tackleToIndex = new SquareIndex(3, 3);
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

        controller = new TutorialTackleController();
        controller.Init(tutorial, board, team, "TakaoSekozawa");
        controller.onMoveEnd += onMoveEnd;
        controller.onTackleShow += onTackleShow;
        controller.onTackleEnd += onTackleEnd;

        // Builds the scene here, so the first run needs no menu end id.
        InitTackle_01();
    }

    public override void End()
    {
        // Subscriptions.
        tutorialMenu.onEnd -= onActionEnd;
        tutorialMenu.OnMessageAction -= onMessageStart;
        //

        EndTackle();
        controller.End();
    }

    // --- Tutorial tackle init functions. --- //
    private void InitTackle_01()
    {
        controller.updateData(moveToIndex, tackleToIndex);

        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), playerIndex, true, ball);
        // AI instantiation.
        cpuP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), tackleToIndex, false, ball);

        // The stats are the reverse of move setup 02: here the user gets tackle 50 against the
        // opponent's dribble 15.
        userP1.playerConfig.playerCondition.SetParamValue("tackle", 50);
        cpuP1.playerConfig.playerCondition.SetParamValue("dribble", 15);

        cpuP1.Flip(true);
        // The opponent holds the ball from the start, so the user is the one tackling.
        cpuP1.GiveBall(true);
    }
    //

    private void EndTackle()
    {
        // Null checks guard against objects that were never created.
        if (userP1 != null)
        {
            UnityEngine.Object.Destroy(userP1.gameObject);
        }

        if (cpuP1 != null)
        {
            UnityEngine.Object.Destroy(cpuP1.gameObject);
        }

        if (ball != null)
        {
            UnityEngine.Object.Destroy(ball.gameObject);
        }
    }

    // --- Tutorial observers. --- //
    public void onMoveEnd()
    {
        tutorialMenu.SetAction("MoveEnd");
        // userP1.index is read at the moment the move ends, so the cursor is placed wherever the
        // player stands then.
        controller.ShowCursor(userP1.index);
    }
    public void onTackleShow()
    {
        tutorialMenu.SetAction("TackleShow");
    }
    public void onTackleEnd()
    {
        tutorialMenu.SetAction("TackleEnd");
    }
    public void onActionEnd(string id)
    {
        // Any other id is ignored.
        if (id == "Tackle_01")
        {
            EndTackle();
            InitTackle_01();
        }
    }
    public void onMessageStart(string id)
    {
        switch (id)
        {
            case "CursorShow":
                controller.ShowCursor(userP1.index);
                break;
        }
    }
    //
}
