/// <summary>
/// JSON key names for a league's id, competition data and team list.
/// </summary>
public class LeagueDataJsonParam {
    public static string LeagueDataId = "LeagueDataId";
    public static string CompetitionData = "CompetitionData";
    public static string TeamList = "TeamList";
}
