/// <summary>
/// A lesson played through the action menu, as in a match: the cursor selects the user's player, the menu
/// shows the lesson's action button and the game's controllers play the action. The lesson's Start step
/// lays its players on the board.
/// </summary>
public abstract class TutorialActionMenuAction : TutorialAction
{
    // Interface.
    protected Board board;
    protected Tutorial tutorial;
    private TutorialMenu tutorialMenu;
    private TutorialActionMenuController controller;
    //

    // Content.
    protected Player userP1;
    protected Player cpuP1;
    protected Ball ball;
    //

    protected abstract PadButton actionButton { get; }

    protected abstract void InitPlayers();

    public override void Init(Board board, Team team, Tutorial tutorial, TutorialMenu tutorialMenu)
    {
        this.board = board;
        this.tutorial = tutorial;
        this.tutorialMenu = tutorialMenu;

        // Subscriptions.
        tutorialMenu.onEnd += onActionEnd;
        tutorialMenu.OnMessageAction += onMessageStart;
        //

        controller = new TutorialActionMenuController();
        controller.Init(tutorial, board, team, actionButton);
        controller.onMenuShow += onMenuShow;
        controller.onActionEnd += onMenuActionEnd;
    }

    public override void End()
    {
        // Subscriptions.
        tutorialMenu.onEnd -= onActionEnd;
        tutorialMenu.OnMessageAction -= onMessageStart;
        //

        EndPlayers();
        controller.End();
    }

    private void EndPlayers()
    {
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
    public void onMenuShow()
    {
        tutorialMenu.SetAction("MenuShow");
    }
    public void onMenuActionEnd()
    {
        tutorialMenu.SetAction("ActionEnd");
    }
    public void onActionEnd(string id)
    {
        EndPlayers();
        InitPlayers();
        controller.UpdateData(userP1.playerConfig.id);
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
