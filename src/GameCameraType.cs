/// <summary>
/// Two camera modes, Auto and Manual, with values 0 and 1.
/// </summary>
public enum GameCameraType {
    Auto,
    Manual
}
