/*
 * Plays the block cut-in for a defending player. Init sets the Animator's Success and Status flags
 * and builds both the blocking figure and the damaged figure from the same blocker's team and
 * player data. It keys every figure sprite animator to that player's face, hair and kit, and the
 * ball to the ability id. Animation events then switch the ball's visibility and play sounds, and
 * OnAnimationEnded hands control back through the callback before destroying the overlay.
 */
using System;
using Custom;

public class BlockSceneOverlay : UIMenu {
    /// <summary>
    /// Names of the Animator bool parameters that Init sets, so they have to match the parameter
    /// names in the controller.
    /// </summary>
    public class AnimParamId {
        public static string Success = "Success";
        public static string Status = "Status";
    }

    public UnityEngine.Sprite sevenASideBackground;
    public UnityEngine.Sprite elevenASideBackground;
    public PlayerBuilder playerBuilder;
    public PlayerBuilder damagePlayerBuilder;
    public UnityEngine.UI.Image background;

    // sprites
    public CustomSpriteAnimator blockPlayerFaceCustomSpriteAnimator;
    public CustomSpriteAnimator blockPlayerHairCustomSpriteAnimator;
    public CustomSpriteAnimator blockPlayerKitCustomSpriteAnimator;
    public CustomSpriteAnimator damagePlayerFaceCustomSpriteAnimator;
    public CustomSpriteAnimator damagePlayerHairCustomSpriteAnimator;
    public CustomSpriteAnimator damagePlayerKitCustomSpriteAnimator;
    public CustomSpriteAnimator ballCustomSpriteAnimator;

    private UnityEngine.Animator animator;
    private Action onCompleteAction;
    private AnimationEventHandler animationEventHandler;

    /// <summary>
    /// Call this once per instance, because each call adds another subscription to the event
    /// handler and a repeat would play every event sound twice. inflictedStatusResult must be
    /// non-null, since its flag is read directly.
    /// </summary>
    public void Init(Player blocker, AbilityData ability, string gameMode, bool success, InflictedStatusResult inflictedStatusResult, Action onEnd) {
        this.animator = this.GetComponent<UnityEngine.Animator>();
        this.animator.SetBool(AnimParamId.Success, success);
        this.animator.SetBool(AnimParamId.Status, inflictedStatusResult.hasInflictedStatus);
        this.onCompleteAction = onEnd;
        this.playerBuilder.Init(blocker.team.teamConfig, blocker.playerConfig, blocker.team.useAwayKit);
        // The damage figure is built from the blocker as well, so both poses show the same player.
        this.damagePlayerBuilder.Init(blocker.team.teamConfig, blocker.playerConfig, blocker.team.useAwayKit);

        this.background.sprite = gameMode == GameMode.SevenASide ? this.sevenASideBackground : this.elevenASideBackground;

        this.blockPlayerFaceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Face", FaceId.Face01, blocker.playerConfig.faceId);
        this.blockPlayerHairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Hair", HairId.Hair06, blocker.playerConfig.hairId);
        this.blockPlayerKitCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Kit", KitId.Kit02, blocker.team.teamConfig.kitId);
        this.damagePlayerFaceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Damage", FaceId.Face01, blocker.playerConfig.faceId);
        this.damagePlayerHairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Damage", HairId.Hair06, blocker.playerConfig.hairId);
        this.damagePlayerKitCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Damage", KitId.Kit02, blocker.team.teamConfig.kitId);

        // The ball sprite is chosen by the ability id, not by anything about the blocker.
        this.ballCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Ball", "shoot", ability.id);

        // set audio handler
        this.animationEventHandler = this.GetComponent<AnimationEventHandler>();
        this.animationEventHandler.OnEventTriggered += this.OnAnimationEventTriggered;
    }

    /// <summary>
    /// Ball visibility follows the timeline: Block hides the ball as the block lands and Hit shows
    /// it again. Any id other than these three is ignored.
    /// </summary>
    private void OnAnimationEventTriggered(string eventId) {
        if (eventId == "Block") {
            this.ballCustomSpriteAnimator.SetSpriteActive(false);
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Climax);
        }
        else if (eventId == "Success") {
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.SceneBlock);
        }
        else if (eventId == "Hit") {
            this.ballCustomSpriteAnimator.SetSpriteActive(true);
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.SceneHit);
        }
    }

    /// <summary>
    /// The callback runs before Destroy, and Unity carries out Destroy only at the end of the
    /// frame, so the callback still sees the overlay in place.
    /// </summary>
    private void OnAnimationEnded() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct **
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
