/// <summary>
/// Four anchor positions: top, bottom, and the two bottom corners.
/// </summary>
public enum AnchorType {
	Top,
	Bottom,
	LeftBottom,
	RightBottom
}
