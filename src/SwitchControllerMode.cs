/// <summary>
/// Two controller modes: SwitchControllers or SingleJoyCon.
/// </summary>
public enum SwitchControllerMode
{
    SwitchControllers,
    SingleJoyCon
}
