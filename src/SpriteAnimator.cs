using UnityEngine;

/// <summary>
/// Base for sprite characters' animation front ends, with empty virtual action and status methods
/// that subclasses such as PlayerAnimator override. It holds the team and player context and the
/// pending ball-hit callback, and exposes completion callbacks for control, miss, damage and catch.
/// init must be called before anything else.
/// </summary>
public abstract class SpriteAnimator : MonoBehaviour {
    /// <summary>
    /// Plain public delegate fields rather than events, so assigning one replaces every earlier
    /// listener and any code can clear it.
    /// </summary>
    public System.Action OnControlEnd;
    public System.Action onControlMiss;
    public System.Action OnDamageEnd;

    /// <summary>
    /// Raised only when DispatchOnCatchEnd is called from outside; no animation event in this class
    /// triggers it.
    /// </summary>
    public event System.Action OnCatchEnd;

    public TeleportAnimator teleportAnimator { get; private set; }

    protected Team team;
    protected Player player;
    protected Animator playerAnimator;

    protected AnimationHandler animationHandler;

    /// <summary>
    /// Set by Pass or Shoot in subclasses and run once when the ball-hit animation event arrives.
    /// </summary>
    protected System.Action currentOnBallHitAction;

    public virtual void init(Team team, Player player) {
        this.team = team;
        this.player = player;

        // A TeleportAnimator component must be on the same GameObject, or Init here fails.
        teleportAnimator = GetComponent<TeleportAnimator>();
        teleportAnimator.Init();
    }

    public virtual void Idle() { }
    public virtual void Run(bool hasBall) { }
    public virtual void dash() { }
    public virtual void Pass(System.Action onBallHitAction) { }
    public virtual void Shoot(System.Action onBallHitAction) { }
    public virtual void control(bool success) { }
    public virtual void block(bool success) { }
    public virtual void battle(bool success) { }
    public virtual void Dribble(AbilityData dribbleAbility, bool success, bool isFoul) { }
    public virtual void Tackle(bool success) { }
    public virtual void GKCatch(bool success) { }
    public virtual void Damage() { }
    public virtual void Death() { }
    public virtual void AimPass() { }

    /// <summary>
    /// Plays the named state on the Animator's default layer; subclasses must have assigned
    /// playerAnimator first.
    /// </summary>
    public void Play(string animationName) {
        playerAnimator.Play(animationName);
    }

    public virtual void SetStunned() { }
    public virtual void SetFrozen() { }
    public virtual void SetPoison() { }
    public virtual void SetRegen() { }
    public virtual void SetSleep() { }
    public virtual void SetNoStatus() { }
    public virtual void SetInvisible(bool isInvisible) { }

    protected virtual void onAnimationEnded(string animationName) { }

    public void DispatchOnCatchEnd() {
        if (OnCatchEnd != null) {
            OnCatchEnd();
        }
    }
}
