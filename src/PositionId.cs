/// <summary>
/// Position code strings; PlayerConfig.isGK compares its position with GK.
/// </summary>
public class PositionId {
	public const string GK = "GK";
	public const string DF = "DF";
	public const string MF = "MF";
	public const string FW = "FW";
}
