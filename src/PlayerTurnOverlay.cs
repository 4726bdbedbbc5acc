/*
 * Shows a turn banner with the given text in upper case and plays whoosh sounds on the AudioIn and
 * AudioOut animation events. When animationEnded runs, it calls the callback and destroys the
 * banner.
 */
using System;
using Custom;

public class PlayerTurnOverlay : UIMenu {
    public UnityEngine.UI.Text title;

    private Action onCompleteAction;
    private AnimationEventHandler animationEventHandler;

    public void Init(string text, Action onCompleteAction) {
        this.onCompleteAction = onCompleteAction;
        this.title.text = text.ToUpper();

        this.animationEventHandler = this.GetComponent<AnimationEventHandler>();
        this.animationEventHandler.OnEventTriggered += this.HandleOnAnimationEventTriggered;
    }

    private void HandleOnAnimationEventTriggered(string eventId) {
        if (eventId == "AudioIn")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.WooshIn);
        else if (eventId == "AudioOut")
            AudioManager.Instance.PlaySFX(AudioDatabase.Instance.WooshOut);
    }

    /// <summary>
    /// The callback runs before Destroy takes effect at the end of the frame.
    /// </summary>
    private void animationEnded() {
        // callback
        if (this.onCompleteAction != null)
            this.onCompleteAction();

        // ** self distruct **
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
