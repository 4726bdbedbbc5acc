/// <summary>
/// Holds string keys for a tournament's id, competition data and team list.
/// </summary>
public class TournamentDataJsonParam {
    public static string TournamentDataId = "TournamentDataId";
    public static string CompetitionData = "CompetitionData";
    public static string TeamList = "TeamList";
}
