/*
 * Returns a new colour with only its alpha replaced; for example, SetAlpha(Color.red, 0.5f) gives
 * half-transparent red.
 */
using UnityEngine;

public static class CustomColor
{
    public static Color SetAlpha(Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }
}
