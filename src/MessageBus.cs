/*
 * Scene-wide event hub: the static accessor makes a MessageBus object on first use, and callers
 * raise end-of-turn and player events through dispatch methods that skip empty events.
 */
using System;
using UnityEngine;

// Lives in the scene, so the match's listeners go with it.
public class MessageBus : MonoBehaviour {
    static MessageBus _instance;

    public static MessageBus instance {
        get {
            // Unity's null check also passes once the object is destroyed, so a new scene gets a
            // fresh bus.
            if (_instance == null) {
                _instance = new GameObject("MessageBus").AddComponent<MessageBus>();
            }
            return _instance;
        }
    }

    public event Action UserTurnEnded;
    public event Action<Player> onPlayerSelected;

    public void DispatchUserTurnEnded() {
        if (UserTurnEnded != null) {
            UserTurnEnded();
        }
    }

    public void dispatchOnPlayerAction(Player player) {
        if (onPlayerSelected != null) {
            onPlayerSelected(player);
        }
    }
}
