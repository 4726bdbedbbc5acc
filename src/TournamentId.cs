/// <summary>
/// Holds two static string ids, NationalCup and WorldCup.
/// </summary>
public class TournamentId {
  public static string NationalCup = "NationalCup";
  public static string WorldCup = "WorldCup";
}
