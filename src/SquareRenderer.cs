/*
 * Gives a board square its inner and outer colours through two sprite renderers, set on Init.
 */
using UnityEngine;

public class SquareRenderer : MonoBehaviour
{
    public SpriteRenderer insideRenderer;
    public SpriteRenderer outsideRenderer;

    public void Init(Color insideColor, Color outsideColor)
    {
        insideRenderer.color = insideColor;
        outsideRenderer.color = outsideColor;
    }
}
