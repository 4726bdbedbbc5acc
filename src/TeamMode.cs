/// <summary>
/// Controller-mode strings; MatchConfig defaults both teams to AI and counts User teams.
/// </summary>
public class TeamMode {
  public static string User = "User";
  public static string AI = "AI";
}
