/// <summary>
/// Names the two input modes; MatchList moves its selection only under Gamepad.
/// </summary>
public enum InputMode
{
    Keyboard,
    Gamepad
}
