/// <summary>
/// Gamepad families told apart by joystick name; Xbox is the default, with value 0.
/// </summary>
public enum GamepadType
{
    Xbox,
    XboxOne,
    Playstation,
    Switch
}
