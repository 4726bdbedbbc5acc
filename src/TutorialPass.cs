/*
 * Runs the passing lesson. Menu action-end ids Pass_01 and Pass_02 clear the board, then place
 * players and a ball. A TutorialPassController reports the pass being shown, updated, finished or
 * toxic, and each report goes to the menu as an action key. Menu messages show the cursor at the
 * passer and switch the pass cursor on or off. The passer and receiver are exposed read-only
 * through userP1 and userP2. All players and the ball live in shared fields that EndPass destroys
 * before every rebuild and on End.
 */
using System;



public class TutorialPass : TutorialAction
{
    // Interface.
    private Board board;
    private Tutorial tutorial;
    private TutorialMenu tutorialMenu;
    private TutorialPassController controller;
    //

    // Content.
    public Player userP1 { get; private set; }
    public Player userP2 { get; private set; }
    private Player aiP1;
    private Player aiP2;
    private Player aiGK;
    private Ball ball;
    /// <summary>
    /// The receiver's square, userP2Index, is also the pass target handed to the controller.
    /// </summary>
    private SquareIndex userP1Index = new SquareIndex(1, 3);
    private SquareIndex userP2Index = new SquareIndex(4, 3);
    private SquareIndex aiP1Index = new SquareIndex(2, 2);
    private SquareIndex aiP2Index = new SquareIndex(3, 4);
    private SquareIndex aiGKIndex = new SquareIndex(6, 3);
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

        controller = new TutorialPassController();
        controller.Init(tutorial, board, team);
        controller.onPassShow += onPassShow;
        controller.onPassUpdate += onPassUpdate;
        controller.onPassEnd += onPassEnd;
        controller.onToxicPass += onToxicPass;
    }

    public override void End()
    {
        // Subscriptions.
        tutorialMenu.onEnd -= onActionEnd;
        tutorialMenu.OnMessageAction -= onMessageStart;
        //

        EndPass();
        controller.End();
    }

    // --- Tutorial pass init functions. --- //
    public void initPass_01()
    {
        // Gives the controller the target square and the passing player's name before any scene
        // objects exist.
        controller.UpdateData(userP2Index, "TakaoSekozawa");

        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userP1Index, true, ball);
        userP2 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("HachiroAkamazu"), userP2Index, true, ball);
        // Setup 01 gives the passer the ball with only a goalkeeper as opponent. Setup 02 adds two
        // more opponents at aiP1Index and aiP2Index.
        userP1.GiveBall(true);

        // AI instantiation.
        aiGK = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("KazUetake"), aiGKIndex, false, ball);
        aiGK.Flip(true);
    }
    public void initPass_02()
    {
        controller.UpdateData(userP2Index, "TakaoSekozawa");

        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userP1Index, true, ball);
        userP2 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("HachiroAkamazu"), userP2Index, true, ball);

        // AI instantiation.
        aiP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), aiP1Index, false, ball);
        aiP2 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("OkuraShige"), aiP2Index, false, ball);
        aiGK = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("KazUetake"), aiGKIndex, false, ball);

        // All three opponents are flipped, and the ball is handed over only after every player
        // exists.
        aiP1.Flip(true);
        aiP2.Flip(true);
        aiGK.Flip(true);
        userP1.GiveBall(true);
    }
    //

    // --- Tutorial observers. --- //
    public void onPassShow()
    {
        tutorialMenu.SetAction("PassShow");
    }
    public void onPassUpdate()
    {
        tutorialMenu.SetAction("PassUpdate");
    }
    public void onPassEnd()
    {
        tutorialMenu.SetAction("PassEnd");
    }
    public void onToxicPass()
    {
        tutorialMenu.SetAction("ToxicPass");
    }
    public void onActionEnd(string id)
    {
        // Each id starts its setup from an empty board; ids other than Pass_01 and Pass_02 are
        // ignored.
        if (id == "Pass_01")
        {
            EndPass();
            initPass_01();
        }
        else if (id == "Pass_02")
        {
            EndPass();
            initPass_02();
        }
    }
    public void onMessageStart(string id)
    {
        switch (id)
        {
            case "CursorShow":
                // Needs a setup to have created userP1 first; otherwise reading its index throws.
                controller.ShowCursor(userP1.index);
                break;
            case "PassActive":
                // PassActive and PassInactive switch the pass cursor through setCursorActive as
                // their messages start.
                controller.setCursorActive(true);
                break;
            case "PassInactive":
                controller.setCursorActive(false);
                break;
        }
    }
    //

    // --- Private utilities. --- //
    private void EndPass()
    {
        // Each object is checked on its own because setup 01 creates no aiP1 or aiP2, and nothing
        // exists before the first setup.
        if (userP1 != null)
        {
            UnityEngine.Object.Destroy(userP1.gameObject);
        }
        if (userP2 != null)
        {
            UnityEngine.Object.Destroy(userP2.gameObject);
        }
        if (aiP1 != null)
        {
            UnityEngine.Object.Destroy(aiP1.gameObject);
        }
        if (aiP2 != null)
        {
            UnityEngine.Object.Destroy(aiP2.gameObject);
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
    //
}
