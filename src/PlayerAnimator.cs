using UnityEngine;

/// <summary>
/// Drives the player's body Animator and a separate ball Animator from gameplay calls, and plays
/// sound effects for damage and death. Outcome flags become Animator triggers or bools, or they
/// choose a Success or Fail ball state. Animation-end events come back through AnimationHandler and
/// run the callbacks stored by Pass and Shoot or exposed by the base class. Status changes play a
/// pose and ask PlayerBuilder to retint the sprites. init must run first, because every other
/// method uses the components it caches.
/// </summary>
public class PlayerAnimator : SpriteAnimator {
    /// <summary>
    /// Runs in step with the body Animator, so each action plays a matching ball state here.
    /// </summary>
    public Animator ballAnimator;

    public CustomSpriteAnimator faceAnimator;
    public CustomSpriteAnimator hairAnimator;
    public CustomSpriteAnimator kitAnimator;

    /// <summary>
    /// Applies colour changes for the status methods; cached from the same GameObject in init.
    /// </summary>
    private PlayerBuilder playerBuilder;

    public override void init(Team team, Player player) {
        base.init(team, player);

        playerAnimator = GetComponent<Animator>();
        playerBuilder = GetComponent<PlayerBuilder>();

        animationHandler = GetComponent<AnimationHandler>();
        // Subscribes once per init call, so calling init again on the same object would make each
        // end event run its handler more than once.
        animationHandler.onAnimationEnd += onAnimationEnded;

        // Goes through the status guard in Idle, so a player who cannot be animated keeps whatever
        // pose the Animator starts in.
        Idle();

        faceAnimator.SetSpriteId("Sprites/Game/Player/Face/" + player.playerConfig.faceId, FaceId.Face01, player.playerConfig.faceId);
        hairAnimator.SetSpriteId("Sprites/Game/Player/Hair/" + player.playerConfig.hairId, HairId.Hair06, player.playerConfig.hairId);
        kitAnimator.SetSpriteId("Sprites/Game/Player/Kit/" + team.teamConfig.kitId, KitId.Kit05, team.teamConfig.kitId);
    }

    public override void Idle() {
        // Leaves both animators as they are when the status manager says the player can't be
        // animated. This applies to calls from init and SetNoStatus as well.
        if (player.playerConfig.playerCondition.statusManager.CanBeAnimated()) {
            // Normalized time 0 restarts Idle from its first frame even if Idle is already
            // playing.
            playerAnimator.Play(PlayerAnimationIds.Idle, AnimationLayerId.Base, 0);
            ballAnimator.Play(PlayerAnimationIds.Idle, AnimationLayerId.Base, 0);
        }
    }

    public override void Run(bool hasBall) {
        playerAnimator.Play(PlayerAnimationIds.Run);
        // The body uses one Run state; only the ball state depends on whether this player carries
        // the ball.
        ballAnimator.Play(hasBall ? PlayerAnimationIds.Run_Ball : PlayerAnimationIds.Run_NoBall);
    }

    public override void dash() {
        playerAnimator.Play(PlayerAnimationIds.Dash);
    }

    public override void Pass(System.Action onBallHitAction) {
        // Pass and Shoot share this slot, so a second call before the PassHit event replaces the
        // first callback and the first one never runs.
        currentOnBallHitAction = onBallHitAction;

        playerAnimator.Play(PlayerAnimationIds.Shoot);
    }

    public override void Shoot(System.Action onBallHitAction) {
        currentOnBallHitAction = onBallHitAction;

        playerAnimator.Play(PlayerAnimationIds.Shoot);
    }

    public override void control(bool success) {
        if (success) {
            // Raises the trigger before the state starts so it is already set when Control plays;
            // a failed control raises nothing and is shown only by the ball's Control_Fail state.
            playerAnimator.SetTrigger(PlayerAnimationParams.IsControlSuccess);
        }

        playerAnimator.Play(PlayerAnimationIds.Control);
        ballAnimator.Play(success ? PlayerAnimationIds.Control_Success : PlayerAnimationIds.Control_Fail);
    }

    public override void block(bool success) {

        if (success) {
            playerAnimator.SetTrigger(PlayerAnimationParams.IsBlockSuccess);
        }

        playerAnimator.Play(PlayerAnimationIds.Block);
        ballAnimator.Play(success ? PlayerAnimationIds.Block_Success : PlayerAnimationIds.Block_Fail);

    }

    public override void Dribble(AbilityData dribbleAbility, bool success, bool isFoul) {
        if (success) {
            playerAnimator.SetTrigger(PlayerAnimationParams.IsDribbleSuccess);
        }

        if (isFoul) {
            playerAnimator.SetTrigger(PlayerAnimationParams.IsFoul);
        }

        // Only the ability id "dashDribble" gets its own body state; every other dribble ability
        // uses the plain Dribble state.
        if (dribbleAbility.id == "dashDribble") {
            playerAnimator.Play(PlayerAnimationIds.DashDribble);

        } else {
            playerAnimator.Play(PlayerAnimationIds.Dribble);
        }

        ballAnimator.Play(success ? PlayerAnimationIds.Dribble_Success : PlayerAnimationIds.Dribble_Fail);

    }

    public override void Tackle(bool success) {
        playerAnimator.Play(PlayerAnimationIds.Tackle);
        // Sets a bool rather than a trigger, so the outcome is written for both success and
        // failure, after the state has started.
        playerAnimator.SetBool(PlayerAnimationParams.IsTackleSuccess, success);
    }

    public override void GKCatch(bool success) {
        playerAnimator.Play(PlayerAnimationIds.Catch);

        // Unlike control and block, the trigger is raised after Play here.
        if (success) {
            playerAnimator.SetTrigger(PlayerAnimationParams.IsCatchSuccess);
        }
    }

    public override void AimPass() {
        playerAnimator.Play(PlayerAnimationIds.Aim);
    }

    public override void Damage() {
        playerAnimator.Play(PlayerAnimationIds.Damage);
        // Damage and Death play the same sound effect.
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Damage);
    }

    public override void Death() {
        playerAnimator.Play(PlayerAnimationIds.Death);
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Damage);
    }

    public override void SetStunned() {
        playerAnimator.Play(PlayerAnimationIds.Low);
    }

    protected override void onAnimationEnded(string animationName) {
        if (animationName == PlayerAnimationEventIds.PassHit) {
            if (currentOnBallHitAction != null) {
                currentOnBallHitAction();
            }

            // Cleared after the call, so a repeated PassHit event does nothing until Pass or Shoot
            // stores a new callback.
            currentOnBallHitAction = null;

        } else if (animationName == PlayerAnimationEventIds.ControlEnded) {
            // These callbacks are public fields on the base class; whichever object last assigned
            // them gets notified, and a null field is skipped.
            if (OnControlEnd != null) {
                OnControlEnd();
            }

        } else if (animationName == PlayerAnimationEventIds.ControlMissed) {
            if (onControlMiss != null) {
                onControlMiss();
            }

        } else if (animationName == PlayerAnimationEventIds.Damage) {
            if (OnDamageEnd != null) {
                OnDamageEnd();
            }

        }
    }

    public override void SetFrozen() {
        playerAnimator.Play(PlayerAnimationIds.Frozen);
        // Plays the pose first and then retints; SetNoStatus is what restores the team colours
        // afterwards.
        playerBuilder.SetFrozen();
    }

    public override void SetPoison() {
        playerBuilder.SetPoison();
    }

    public override void SetRegen() {
        playerBuilder.SetRegen();
    }

    /// <summary>
    /// Sleep reuses the stun pose (Low) and changes no colours.
    /// </summary>
    public override void SetSleep() {
        SetStunned();
    }

    public override void SetNoStatus() {
        // Restores home or away kit colours from the team, undoing any Frozen, Poison or Regen
        // tint, and then returns to Idle through its status guard.
        playerBuilder.SetColor(team.useAwayKit);
        Idle();
    }

    public override void SetInvisible(bool isInvisible) {

        if (isInvisible) {
            playerAnimator.Play(AlphaLayerAnimationId.Invisible, AnimationLayerId.Alpha);

        } else {
            playerAnimator.Play(AlphaLayerAnimationId.Normal, AnimationLayerId.Alpha);
        }
    }

}
