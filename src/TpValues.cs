/// <summary>
/// Fixed Tp amounts per action: pass 1; tackle, dribble, save 2; shot 3.
/// </summary>
public static class TpValues {
    public const int Pass = 1;
    public const int Tackle = 2;
    public const int Dribble = 2;
    public const int Shot = 3;
    public const int Save = 2;
}
