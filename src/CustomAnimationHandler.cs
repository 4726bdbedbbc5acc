/*
 * Makes the inherited animation hooks public: OnAnimationEnd forwards subscriptions to the base
 * onAnimationEnd delegate, and Play passes an animation name to playAnimation.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class CustomAnimationHandler : AnimationHandler
{
    public event Action<string> OnAnimationEnd
    {
        add { onAnimationEnd += value; }
        remove { onAnimationEnd -= value; }
    }

    public void Play(string animationName)
    {
        playAnimation(animationName);
    }
}
