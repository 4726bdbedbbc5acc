/// <summary>
/// Dribble lesson that uses the action menu's dribble button. Each time the Start step runs, it
/// creates a new ball and places a user player at (2, 3) with dribble set to 50 and a flipped CPU
/// player at (3, 3) with tackle set to 15. Both share that ball, and the user is given it.
/// </summary>
public class TutorialDribble : TutorialActionMenuAction
{
    // Content.
    private SquareIndex userIndex = new SquareIndex(2, 3);
    private SquareIndex cpuIndex = new SquareIndex(3, 3);
    //

    protected override PadButton actionButton { get { return tutorial.actionMenu.dribbleButton; } }

    protected override void InitPlayers()
    {
        // Create ball.
        ball = EntityManager.instantiateBall();
        ball.Init(tutorial, board);
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("TakaoSekozawa"), userIndex, true, ball);
        // AI instantiation.
        cpuP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), cpuIndex, false, ball);

        userP1.playerConfig.playerCondition.SetParamValue("dribble", 50);
        cpuP1.playerConfig.playerCondition.SetParamValue("tackle", 15);

        userP1.GiveBall(true);
        cpuP1.Flip(true);
    }
}
