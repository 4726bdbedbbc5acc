/// <summary>
/// Event names come back through AnimationHandler.onAnimationEnd and are matched in
/// PlayerAnimator.onAnimationEnded. Parameter names are raised as triggers or set as bools on the
/// body Animator before or after a state is played.
/// </summary>
public class PlayerAnimationEventIds {
    public static readonly string PassHit = "PassHit";
    public static readonly string CatchBall = "CatchBall";
    public static readonly string ControlEnded = "ControlEnded";
    public static readonly string ControlMissed = "ControlMissed";
    public static readonly string Damage = "Damage";
}

/// <summary>
/// Outcome flags, set as triggers, except IsTackleSuccess, which Tackle sets as a bool for both
/// outcomes.
/// </summary>
public class PlayerAnimationParams {
    public static readonly string IsControlSuccess = "IsControlSuccess";
    public static readonly string IsBlockSuccess = "IsBlockSuccess";
    public static readonly string IsTackleSuccess = "IsTackleSuccess";
    public static readonly string IsDribbleSuccess = "IsDribbleSuccess";
    public static readonly string IsCatchSuccess = "IsCatchSuccess";
    public static readonly string IsFoul = "IsFoul";
}
