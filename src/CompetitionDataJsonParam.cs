/// <summary>
/// Key strings for competition JSON objects, held in static fields rather than constants, so they
/// can be reassigned at run time.
/// </summary>
public class CompetitionDataJsonParam
{
    public static string Name = "Name";
    public static string GameMode = "GameMode";
    public static string MaxNumRounds = "MaxNumRounds";
    public static string CurrentRoundIndex = "CurrentRoundIndex";
    public static string RoundList = "RoundList";

    public static string Duration = "Duration";
    public static string ExtraTime = "ExtraTime";
    public static string TeamLevel = "TeamLevel";
}
