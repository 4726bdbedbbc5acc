/// <summary>
/// JSON key names for a league table row: team and user ids, points, results, and goals for and
/// against.
/// </summary>
public class LeagueTeamDataJsonParam {
    public static string TeamId = "TeamId";
    public static string UserId = "UserId";
    public static string Points = "Points";
    public static string Wins = "Wins";
    public static string Draws = "Draws";
    public static string Losses = "Losses";
    public static string GoalsFor = "GoalsFor";
    public static string GoalsAgainst = "GoalsAgainst";
}
