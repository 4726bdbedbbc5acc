/// <summary>
/// Screen edges as constants, giving a 1280 by 720 area centred on the origin.
/// </summary>
public static class ScreenDimension
{
    public const float screenTop = 360f;
    public const float screenBottom = -360f;
    public const float screenLeft = -640f;
    public const float screenRight = 640f;
}
