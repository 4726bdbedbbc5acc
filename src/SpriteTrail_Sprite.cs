/*
 * One ghost of a sprite trail. revive places it with a given sprite at full opacity, and Update
 * fades its alpha from 1 to 0 over 0.4 seconds (1 / SPEED) and then deactivates it.
 */
using UnityEngine;

public class SpriteTrail_Sprite : MonoBehaviour
{
    const float SPEED = 2.5f;

    SpriteRenderer spriteRenderer;

    float counter;

    Transform cachedTransform;

    public void init(SpriteRenderer spriteRenderer)
    {
        cachedTransform = transform;

        this.spriteRenderer = spriteRenderer;
        // The ghost stays inactive until its first revive.
        gameObject.SetActive(false);
    }

    public void revive(Vector3 position, Sprite sprite)
    {
        cachedTransform.position = position;
        counter = 1;
        spriteRenderer.sprite = sprite;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (counter > 0)
        {
            counter -= Time.deltaTime * SPEED;
            // The colour is white with alpha set to counter, so the sprite's own colours show
            // unchanged while it fades.
            spriteRenderer.color = new Color(1, 1, 1, counter);
            if (counter <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
