/*
 * Plays the shooting cut-in. Init builds the shooter in the team kit, picks the background and
 * field sprite for the game mode, keys the face, hair and kit sprites to the shooter and the ball
 * to shotId, and plays the intro sound. Animation events add the climax and shot sounds, and
 * OnAnimationEnded runs the callback and destroys the overlay.
 */
using System;
using Custom;

public class ShootSceneOverlay : UIMenu {
    public UnityEngine.Sprite sevenASideBackground;
    public UnityEngine.Sprite elevenASideBackground;
    public PlayerBuilder player;
    public UnityEngine.UI.Image background;

    // sprites
    public CustomSpriteAnimator fieldCustomSpriteAnimator;
    public CustomSpriteAnimator faceCustomSpriteAnimator;
    public CustomSpriteAnimator hairCustomSpriteAnimator;
    public CustomSpriteAnimator kitCustomSpriteAnimator;
    public CustomSpriteAnimator ballCustomSpriteAnimator;

    private Action onCompleteAction;
    private AnimationEventHandler animationEventHandler;

    public void Init(string shotId, Player shooter, string gameMode, Action callback) {
        this.onCompleteAction = callback;
        this.player.Init(shooter.team.teamConfig, shooter.playerConfig, shooter.team.useAwayKit);

        this.background.sprite = gameMode == GameMode.SevenASide ? this.sevenASideBackground : this.elevenASideBackground;
        // Here the game mode string itself is the sprite key, while the background above only
        // separates SevenASide from every other mode.
        this.fieldCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Shoot", GameMode.SevenASide, gameMode);
        this.faceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Face", FaceId.Face01, shooter.playerConfig.faceId);
        this.hairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Shoot", HairId.Hair06, shooter.playerConfig.hairId);
        this.kitCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Shoot", KitId.Kit01, shooter.team.teamConfig.kitId);
        // Unlike the block and save scenes, the ball here is keyed by shotId.
        this.ballCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Ball", "phantomShot", shotId);

        // set audio handler
        this.animationEventHandler = this.GetComponent<AnimationEventHandler>();
        this.animationEventHandler.OnEventTriggered += this.OnAnimationEventTriggered;
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.ShootIntro);
    }

    private void OnAnimationEventTriggered(string eventId) {
        if (eventId == "ClimaxIn")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Climax);
        else if (eventId == "BeginShot")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.SceneShot);
    }

    /// <summary>
    /// The callback runs first, then Destroy, which Unity carries out at the end of the frame.
    /// </summary>
    private void OnAnimationEnded() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct ** !!
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
