/// <summary>
/// Details of one shot: shooter, keeper, ability, random roll, and the target squares for
/// penalties.
/// </summary>
public class ShootData {
    public Player shooter;
    public Player keeper;
    public AbilityData abilityData;
    public ActionMenuRandomParamValue shootRandomValue;
    public bool isPK;
    public SquareIndex shootToIndex;
    public SquareIndex savePKToIndex;
}
