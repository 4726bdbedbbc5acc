/*
 * Plays the whistle when shown and, once animationEnded runs, calls the completion action and
 * destroys itself.
 */
using System;

public class OffsideOverlay : UIMenu {
    private Action onCompleteAction;

    public void Init(Action onCompleteAction) {
        this.onCompleteAction = onCompleteAction;
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Whistle);
    }

    private void animationEnded() {
        if (onCompleteAction != null)
            onCompleteAction();

        Destroy(gameObject);
    }
}
