/// <summary>
/// Names the two input modes as strings, separate from the InputMode value BaseArrow checks.
/// </summary>
public class InputModes {
  public static string Keyboard = "Keyboard";
  public static string GamePad = "GamePad";
}
