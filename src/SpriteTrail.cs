/*
 * Leaves a fading trail behind a moving sprite. init creates a pool of 15 ghost sprites; while the
 * trail is active, every 0.025 seconds the next ghost in the ring is revived at the parent's
 * position with the parent's current sprite. Each ghost fades over 0.4 seconds, so a ghost is
 * reused just before it has fully faded.
 */
using UnityEngine;

public class SpriteTrail : MonoBehaviour
{
    const int NUM_SPRITES = 15;
    const float SPRITE_COUNTER = 0.025f;

    SpriteTrail_Sprite[] spriteList;

    Transform parentTransform;
    SpriteRenderer parentSpriteRenderer;

    float counter;
    int currentIndex;

    bool isActive;

    /// <summary>
    /// Must be called before start, because Update indexes spriteList. The ghosts are new root
    /// objects, not children of this one.
    /// </summary>
    public void init(Transform parentTransform, SpriteRenderer parentSpriteRenderer)
    {
        this.parentTransform = parentTransform;
        this.parentSpriteRenderer = parentSpriteRenderer;

        spriteList = new SpriteTrail_Sprite[NUM_SPRITES];

        for (int i = 0; i < NUM_SPRITES; i++)
        {
            SpriteRenderer spriteRenderer = new GameObject("Sprite").AddComponent(typeof(SpriteRenderer)) as SpriteRenderer;
            spriteList[i] = spriteRenderer.gameObject.AddComponent(typeof(SpriteTrail_Sprite)) as SpriteTrail_Sprite;
            spriteList[i].init(spriteRenderer);
        }

        currentIndex = 0;
        isActive = false;
    }

    public void start()
    {
        isActive = true;
        // The counter starts at the full interval, so the first ghost appears one interval after
        // start.
        counter = SPRITE_COUNTER;
    }

    public void stop()
    {
        isActive = false;
    }

    void Update()
    {
        if (isActive)
        {
            counter -= Time.deltaTime;
            // At most one ghost is spawned per frame, so at frame times above 0.025 seconds the
            // trail thins out rather than catching up.
            if (counter <= 0)
            {
                counter = SPRITE_COUNTER;
                spriteList[currentIndex].revive(parentTransform.position, parentSpriteRenderer.sprite);
                currentIndex++;
                // Wraps to 0, overwriting the oldest ghost.
                if (currentIndex >= NUM_SPRITES)
                {
                    currentIndex = 0;
                }
            }
        }
    }
}
