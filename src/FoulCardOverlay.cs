/*
 * Overlay shown for a booking. Init shows the red-card sprite for a RedCard result and the yellow
 * one for any other result, writes the tackler's short name in capitals and plays a whistle. When
 * animationEnded runs, it invokes the stored callback and then destroys the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FoulCardOverlay : UIMenu {
    public Image card;
    public Sprite yellowCardSprite;
    public Sprite redCardSprite;
    public Text playerName;

    private Action onCompleteAction;

    public void Init(TackleResult tackleResult, Action onCompleteAction) {
        this.onCompleteAction = onCompleteAction;
        card.sprite = tackleResult.result == TackleResult.Result.RedCard ? redCardSprite : yellowCardSprite;
        playerName.text = tackleResult.tackler.playerConfig.ShortName.ToUpper();
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Whistle);
    }

    private void animationEnded() {
        if (onCompleteAction != null)
            onCompleteAction();

        Destroy(gameObject);
    }
}
