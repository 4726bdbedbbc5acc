/// <summary>
/// Easing curves for Vector3Tween: straight, or slow at both ends.
/// </summary>
public enum TweenFunction {
    Linear,
    EasyInOut
}
