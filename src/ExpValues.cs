/// <summary>
/// Fixed experience points per action: a shot is worth the most at 30 and a pass the least at 10.
/// </summary>
public static class ExpValues {
    public const int Pass = 10;
    public const int Tackle = 15;
    public const int Dribble = 15;
    public const int Shot = 30;
    public const int Save = 20;
}
