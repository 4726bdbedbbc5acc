/*
 * Sets separate colours on an icon's inner and outer sprite renderers and can be called again to
 * recolour them.
 */
using UnityEngine;

public class SquareIcon: MonoBehaviour {

    public SpriteRenderer insideRenderer;
    public SpriteRenderer outsideRenderer;

    public void SetColor(Color insideColor, Color outsideColor) 
    {
        insideRenderer.color = insideColor;
        outsideRenderer.color = outsideColor;
    }
}
