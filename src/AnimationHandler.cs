/*
 * Plays named clips on the attached Animation component. It passes a clip-ended notification, with
 * the clip name, to onAnimationEnd when a subscriber is set.
 */
using UnityEngine;
using System;

public class AnimationHandler : MonoBehaviour 
{
    private Animation cachedAnimation;
    public Action<string> onAnimationEnd;

    public void playAnimation(string animationName) 
    {
        if (cachedAnimation == null) 
        {
            cachedAnimation = GetComponent<Animation>();
        }
        this.GetComponent<Animation>().Play(animationName);        
    }

    public void animationEnded(string animationName) 
    {
        if (onAnimationEnd != null) 
        {
            onAnimationEnd(animationName);
        }
    }
}
