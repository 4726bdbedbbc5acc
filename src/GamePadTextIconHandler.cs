/// <summary>
/// Builds a rich-text sprite tag from a button name; for example, Button1 gives &lt;sprite
/// name="Button1"&gt;.
/// </summary>
public static class GamePadTextIconHandler
{
    public static string RetrieveGamePadIconSpriteTag(InputController.ButtonName buttonName)
    {
        return "<sprite name=\"" + buttonName + "\">";
    }
}
