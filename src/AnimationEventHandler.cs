/*
 * Relays an animation event's id to the OnEventTriggered subscriber; with no subscriber the event
 * is ignored.
 */
using UnityEngine;
using System;

public class AnimationEventHandler : MonoBehaviour
{
    public Action<string> OnEventTriggered;

    public void OnAnimationEventTrigger(string eventId)
    {
        if(OnEventTriggered != null)
        {
            OnEventTriggered(eventId);
        }
    }
}
