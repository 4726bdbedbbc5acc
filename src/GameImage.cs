/*
 * Wraps either a SpriteRenderer or a UI Image on the same object, so callers can set the sprite
 * and colour without knowing which one is present. The components are looked up on first access,
 * and a SpriteRenderer takes precedence over an Image. If neither component exists, access throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameImage : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Image image;

    public Sprite Sprite
    {
        get { Find(); return spriteRenderer != null ? spriteRenderer.sprite : image.sprite; }
        set { Find(); if (spriteRenderer != null) spriteRenderer.sprite = value; else image.sprite = value; }
    }

    public Color Color
    {
        set { Find(); if (spriteRenderer != null) spriteRenderer.color = value; else image.color = value; }
    }

    private void Find()
    {
        // Looks the components up once, but retries on every access while both are still missing.
        if (spriteRenderer == null && image == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            image = GetComponent<Image>();
        }
    }
}
