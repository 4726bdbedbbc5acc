/*
 * Plays the cut-in for a ball hitting the post. Init picks the background for the game mode,
 * mirrors the overlay toward the side given by isTeamOnLeft and hooks the animation event handler.
 * The AudioIn event plays the sound, and OnAnimationEnded runs the caller's callback and removes
 * the overlay.
 */
using System;
using Custom;

public class BallHitPostSceneOverlay : UIMenu {
    public UnityEngine.Sprite sevenASideBackground;
    public UnityEngine.Sprite elevenASideBackground;
    public UnityEngine.UI.Image background;
    private Action onCompleteAction;
    private AnimationEventHandler animationEventHandler;

    public void Init(string gameMode, bool isTeamOnLeft, Action callback) {
        this.onCompleteAction = callback;
        // Any mode other than SevenASide, including an unexpected string, gets the eleven-a-side
        // background.
        this.background.sprite = gameMode == GameMode.SevenASide ? this.sevenASideBackground : this.elevenASideBackground;
        this.transform.localScale = this.transform.localScale.SetX(isTeamOnLeft ? 1 : -1);

        this.animationEventHandler = this.GetComponent<AnimationEventHandler>();
        this.animationEventHandler.OnEventTriggered += this.HandleOnAnimationEventTriggered;
    }

    private void HandleOnAnimationEventTriggered(string eventId) {
        if (eventId == "AudioIn")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.BallHitPost);
    }

    private void OnAnimationEnded() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct **
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
