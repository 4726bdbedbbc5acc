/// <summary>
/// Holds the analytics event names for starting and ending matches, tournaments and leagues, and
/// for using special abilities and completing match objectives.
/// </summary>
public static class AnalyticsEventId
{
    public static string PlayMatch = "PlayMatch";
    public static string EndStoryMatch = "EndStoryMatch";

    public static string PlayTournament = "PlayTournament";
    public static string EndTournament = "EndTournament";

    public static string PlayLeague = "PlayLeague";
    public static string EndLeague = "EndLeague";

	public static string UseSpecialAbility = "UseSpecialAbility";
	public static string CompleteMatchObjective = "CompleteMatchObjective";
}
