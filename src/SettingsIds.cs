/// <summary>
/// Key strings under which SettingsStore saves each setting and finds its default.
/// </summary>
public class SettingsIds {
  public static string language = "language";
  public static string difficultyMode = "difficultyMode";
  public static string cameraType = "cameraType";
}
