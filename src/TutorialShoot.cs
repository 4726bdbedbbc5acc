/*
 * Runs the shooting lesson. Init only wires the menu and the controller. The scene, one shooter,
 * one goalkeeper and a ball, is built when the menu reports that Shoot_01 ended. The controller's
 * shot events are subscribed during each setup, and each handler removes itself when it fires, so
 * a setup forwards ShootShow and ShootEnd at most once. Cursor control is split across two menu
 * events: ShootInactive acts when a message starts, ShootActive only when a message ends.
 */
using System;



public class TutorialShoot : TutorialAction
{
    // Interface.
    private Board board;
    private Team team;
    private Tutorial tutorial;
    private TutorialMenu tutorialMenu;
    private InputController inputController;
    private TutorialShootController controller;
    //

    // Content.
    private Player userP1;
    private Player aiGK;
    private Ball ball;
    /// <summary>
    /// The shooter starts at (4, 3) and the goalkeeper at (6, 3), the same goalkeeper square the
    /// pass lesson uses.
    /// </summary>
    private SquareIndex userP1Index = new SquareIndex(4, 3);
    private SquareIndex aiGKIndex = new SquareIndex(6, 3);
    //

    public override void Init(Board board, Team team, Tutorial tutorial, TutorialMenu tutorialMenu)
    {
        this.board = board;
        this.team = team;
        this.tutorial = tutorial;
        this.tutorialMenu = tutorialMenu;
        this.inputController = inputController;

        // Subscriptions.
        tutorialMenu.onEnd += onActionEnd;
        tutorialMenu.OnMessageAction += onMessageAction;
        tutorialMenu.OnMessageEndAction += HandleOnMessageEndAction;
        //

        controller = new TutorialShootController();
        controller.Init(tutorial, board, team);
    }

    public override void End()
    {
        // Subscriptions.
        tutorialMenu.onEnd -= onActionEnd;
        tutorialMenu.OnMessageAction -= onMessageAction;
        tutorialMenu.OnMessageEndAction -= HandleOnMessageEndAction;
        //

        EndShoot();
        controller.End();
    }

    // --- Tutorial shoot init functions. --- //
    public void InitShoot_01()
    {
        controller.UpdateData("TakaoSekozawa");

        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userP1Index, true, ball);
        // AI instantiation.
        aiGK = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("KazUetake"), aiGKIndex, false, ball);

        aiGK.Flip(true);

        // Subscribed per setup rather than in Init because both handlers unsubscribe themselves
        // once they fire.
        controller.onShotShow += onShootShow;
        controller.onShotEnd += onShootEnd;

        userP1.GiveBall(true);
    }
    //

    private void EndShoot()
    {
        if (userP1 != null)
        {
            UnityEngine.Object.Destroy(userP1.gameObject);
        }

        if (aiGK != null)
        {
            UnityEngine.Object.Destroy(aiGK.gameObject);
        }

        if (ball != null)
        {
            UnityEngine.Object.Destroy(ball.gameObject);
        }
    }

    // --- Tutorial observers. --- //
    public void onShootShow()
    {
        // Turns the cursor off as soon as the shot is shown; a later ShootActive message end turns
        // it back on.
        controller.onShotShow -= onShootShow;
        tutorialMenu.SetAction("ShootShow");
        controller.setCursorActive(false);
    }
    public void onShootEnd()
    {
        controller.onShotEnd -= onShootEnd;
        tutorialMenu.SetAction("ShootEnd");
    }
    public void onActionEnd(string id)
    {
        // Only Shoot_01 rebuilds the scene, after clearing the previous one.
        if (id == "Shoot_01")
        {
            EndShoot();
            InitShoot_01();
        }
    }
    public void onMessageAction(string id)
    {
        switch (id)
        {
            case "CursorShow":
                // Needs InitShoot_01 to have run, because userP1 is null before that.
                controller.ShowCursor(userP1.index);
                break;
            case "ShootInactive":
                controller.setCursorActive(false);
                break;
        }
    }
    public void HandleOnMessageEndAction(string id)
    {
        switch (id)
        {
            // Handled at message end, so the cursor becomes active only after the message carrying
            // this id has finished.
            case "ShootActive":
                controller.setCursorActive(true);
                break;
        }
    }
    //
}
