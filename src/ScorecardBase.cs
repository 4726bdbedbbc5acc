/// <summary>
/// Scorecard menu that picks p1's power item for the team on the left and p2's for the other.
/// </summary>
public class ScorecardBase : UIMenu {

    public PlayerActionPowerItem p1PowerItem;
    public PlayerActionPowerItem p2PowerItem;

    public PlayerActionPowerItem RetrieveTeamPowerItem(Team team) {
        return team.isTeamOnLeft ? p1PowerItem : p2PowerItem;
    }
}
