/// <summary>
/// Ability lesson that uses the action menu's ability button. Each time the lesson's Start step
/// runs, it places a user player at (2, 3) and a flipped CPU player at (3, 3) from fixed configs,
/// with no ball.
/// </summary>
public class TutorialAbilities : TutorialActionMenuAction
{
    // Content.
    private SquareIndex userIndex = new SquareIndex(2, 3);
    private SquareIndex cpuIndex = new SquareIndex(3, 3);
    //

    protected override PadButton actionButton { get { return tutorial.actionMenu.abilityButton; } }

    protected override void InitPlayers()
    {
        // Player instantiate.
        userP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("WoojinCho"), userIndex, true, null);
        // AI instantiation.
        cpuP1 = tutorial.createPlayer(PlayersStore.RetrievePlayerConfig("MeijiSugawara"), cpuIndex, false, null);

        cpuP1.Flip(true);
    }
}
