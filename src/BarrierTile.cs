/*
 * Holds a placed barrier's square and the side of the team that owns it, and drives its lifetime
 * through animation events. Remove only starts the "Outro" clip. The object destroys itself when
 * the animator raises "End", and the handler unsubscribes first.
 */
using UnityEngine;

public class BarrierTile : MonoBehaviour {
  public SquareIndex index { get; private set; }
  public bool isOwnerTeamOnLeft { get; private set; }

  AnimationEventHandler animationEventHandler;

  public void Init(SquareIndex index, bool isOwnerTeamOnLeft) {
    this.index = index;
    this.isOwnerTeamOnLeft = isOwnerTeamOnLeft;

    animationEventHandler = GetComponent<AnimationEventHandler>();
    // Init must run before Remove, because Remove reaches the animator through this handler.
    animationEventHandler.OnEventTriggered += HandleOnAnimationEventTriggered;
  }

  public void Remove() {
    animationEventHandler.GetComponent<Animator>().Play("Outro");
  }

  void HandleOnAnimationEventTriggered(string eventId) {
    if (eventId == "AudioIn") {
      Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.Barrier);
    }
    else if (eventId == "End") {
      // Unsubscribing before Destroy stops any later event from reaching a dead object.
      animationEventHandler.OnEventTriggered -= HandleOnAnimationEventTriggered;
      Destroy(gameObject);
    }
  }
}
