/// <summary>
/// Three difficulty levels, Easy, Normal and Hard, with values 0 to 2.
/// </summary>
public enum DifficultyMode
{
    Easy,
    Normal,
    Hard
}
