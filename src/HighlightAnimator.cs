using UnityEngine;

// The glow drawn around the hair of a player that an ability cursor points at.
public class HighlightAnimator : MonoBehaviour {
    public CustomSpriteAnimator hairGlowAnimator;

    public void Init(string hairId) {
        hairGlowAnimator.SetSpriteId("Sprites/Game/Player/Hair/" + hairId, HairId.Hair06, hairId);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
