/// <summary>
/// Holds the state names that PlayerAnimator passes to Unity's Animator.Play. The body animator and
/// the ball animator play these on the Base layer, and several actions pick a Success or Fail
/// variant by an outcome flag. For example, control(true) plays Control on the body and
/// Control_Success on the ball. AlphaLayerAnimationId names the states for the Alpha layer, and
/// AnimationLayerId gives the layer indices they go with.
/// </summary>
public class PlayerAnimationIds {
    public static readonly string Aim = "Aim";
    public static readonly string Block_Success = "Block_Success";
    public static readonly string Block_Fail = "Block_Fail";
    public static readonly string Control = "Control";
    public static readonly string Control_Success = "Control_Success";
    public static readonly string Control_Fail = "Control_Fail";
    public static readonly string Dash = "Dash";
    public static readonly string Damage = "Damage";
    public static readonly string Death = "Death";
    public static readonly string Idle = "Idle";
    public static readonly string Dribble = "Dribble";
    public static readonly string DashDribble = "DashDribble";
    public static readonly string Dribble_Success = "Dribble_Success";
    public static readonly string Dribble_Fail = "Dribble_Fail";
    public static readonly string Low = "Low";
    public static readonly string Shoot = "Shoot";
    public static readonly string Run = "Run";
    public static readonly string Run_Ball = "Run_Ball";
    public static readonly string Run_NoBall = "Run_NoBall";
    public static readonly string Tackle = "Tackle";
    public static readonly string Catch = "Catch";
    public static readonly string Block = "Block";
    public static readonly string Frozen = "Frozen";
}
/// <summary>
/// State names played only on layer AnimationLayerId.Alpha by SetInvisible, so showing or hiding
/// the player leaves the Base layer's current state running.
/// </summary>
public class AlphaLayerAnimationId {
    public static readonly string Normal = "Normal";
    public static readonly string Invisible = "Invisible";
}

/// <summary>
/// Layer indices passed as the second argument of Animator.Play, in the order the player's Animator
/// controller lays out its layers.
/// </summary>
public class AnimationLayerId {
    public const int Base = 0;
    public const int Alpha = 1;
}
