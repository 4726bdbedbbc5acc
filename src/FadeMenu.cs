/*
 * Fades a background image in or out and can call an action when the fade ends. Init sets the
 * starting alpha and direction. Update then moves alpha by 2.5 per second, so a fade takes about
 * 0.4 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FadeMenu : MonoBehaviour
{
    public event Action OnEndAction;

    public Image background;

    bool inFade;
    float alpha;
    int sign;
    bool fadeOn;

    public void Init(bool fadeOn)
    {                
        Init(fadeOn, null);
    }

    public void Init(bool fadeOn, Action OnEndAction)
    {
        if (fadeOn)
        {
            alpha = 0f;
            sign = 1;
        }
        else
        {
            alpha = 1f;
            sign = -1;
        }

        inFade = true;

        background.color = CustomColor.SetAlpha(background.color, alpha);

        // Assigns rather than adds, so any earlier end handler is replaced; the one-argument Init
        // clears it.
        this.OnEndAction = OnEndAction;
    }

    void Update()
    {
        if (inFade)
        {
            alpha += Time.deltaTime * 2.5f * sign;
            background.color = CustomColor.SetAlpha(background.color, alpha);
            // Stops once alpha passes the target, so the action fires only once per Init.
            if ((alpha > 1f && sign > 0) || (alpha < 0f && sign < 0))
            {
                inFade = false;
                if (OnEndAction != null)
                {
                    OnEndAction();
                }
            }
        }
    }
}
