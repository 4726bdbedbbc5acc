/// <summary>
/// Single shared holder for the match currently in play.
/// </summary>
public class MatchManager {
    public static readonly MatchManager instance = new MatchManager();

    public Match currentMatch { get; set; }
}
