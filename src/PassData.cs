/// <summary>
/// Groups a pass's passer, target square, ability and random value.
/// </summary>
public class PassData {
    public Player passer;
    public SquareIndex passToIndex;
    public AbilityData abilityData;
    public ActionMenuRandomParamValue passRandomValue;
}
