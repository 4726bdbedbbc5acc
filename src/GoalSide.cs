/// <summary>
/// Three goal sides, Left, Center and Right, with values 0 to 2.
/// </summary>
public enum GoalSide {
    Left,
    Center,
    Right
}
