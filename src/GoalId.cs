/// <summary>
/// Period ids returned by Match.CurrentHalfId and used to look up goals by half.
/// </summary>
public class GoalId {
  public static string firstHalf = "1h";
  public static string secondHalf = "2h";
  public static string firstHalfET = "1et";
  public static string secondHalfET = "et";
  public static string pkGoal = "pkGoal";
}
