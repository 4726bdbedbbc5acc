/// <summary>
/// Holds the game-mode strings that MatchConfig compares to pick team sizes and substitution
/// counts.
/// </summary>
public class GameMode {
  public static string SevenASide = "sevenASide";
  public static string ElevenASide = "elevenASide";
}
