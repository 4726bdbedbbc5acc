/*
 * Plays the goalkeeper save cut-in. Init sets the Animator's Success flag, builds the keeper in
 * the team kit, keys the face and hair sprites to the keeper and the ball to the shot's ability
 * id, mirrors the overlay by the keeper's side and plays the opening whoosh. Animation events then
 * add the climax, rolling-ball or failed-save sounds, and OnAnimationEnded returns control and
 * destroys the overlay.
 */
using System;
using Custom;

public class SaveSceneOverlay : UIMenu {
    public class AnimParamId {
        public static string Success = "Success";
    }

    public UnityEngine.Sprite sevenASideBackground;
    public UnityEngine.Sprite elevenASideBackground;
    public GKBuilder gkBuilder;
    public UnityEngine.UI.Image background;

    // sprites
    public CustomSpriteAnimator faceCustomSpriteAnimator;
    public CustomSpriteAnimator hairCustomSpriteAnimator;
    public CustomSpriteAnimator ballCustomSpriteAnimator;

    private UnityEngine.Animator animator;
    private Action onCompleteAction;
    private AnimationEventHandler animationEventHandler;

    public void Init(AbilityData saveAbility, AbilityData shootAbility, string gameMode, Player keeper,
                     bool success, Action callback) {
        this.animator = this.GetComponent<UnityEngine.Animator>();
        this.animator.SetBool(AnimParamId.Success, success);
        this.onCompleteAction = callback;
        this.gkBuilder.Init(keeper.team.teamConfig, keeper.playerConfig, keeper.team.useAwayKit);
        this.background.sprite = gameMode == GameMode.SevenASide ? this.sevenASideBackground : this.elevenASideBackground;

        this.faceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Catch", FaceId.Face01, keeper.playerConfig.faceId);
        this.hairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Catch", HairId.Hair06, keeper.playerConfig.hairId);
        // The ball comes from the shooting ability, not the save ability.
        this.ballCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Ball", "shoot", shootAbility.id);
        // Unlike the other cut-ins, the facing comes from the keeper's own team rather than from a
        // parameter.
        this.transform.localScale = this.transform.localScale.SetX(keeper.team.isTeamOnLeft ? 1 : -1);

        // set audio handler
        this.animationEventHandler = this.GetComponent<AnimationEventHandler>();
        this.animationEventHandler.OnEventTriggered += this.HandleOnAnimationEventTriggered;

        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.WooshIn);
    }

    private void HandleOnAnimationEventTriggered(string eventId) {
        if (eventId == "ClimaxIn")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Climax);
        else if (eventId == "Success")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.BallRoll);
        else if (eventId == "Fail") {
            this.ballCustomSpriteAnimator.SetSpriteActive(false);
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.SaveFail);
        }
    }

    private void OnAnimationEnded() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct ** !!
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
