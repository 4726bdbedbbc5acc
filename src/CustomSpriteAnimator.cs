/*
 * While active, swaps the sprite on a GameImage for a variant on each LateUpdate. It replaces
 * oldSpriteId with newSpriteId in the current sprite's name, loads that name from Resources under
 * resourcesPath, caches the result and sets it if the load found something. Running in LateUpdate
 * lets it overwrite whatever sprite was set earlier in the frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomSpriteAnimator : MonoBehaviour
{
    public GameImage customSprite { get; private set; }
    private string resourcesPath;
    private string oldSpriteId;
    private string newSpriteId;
    private bool isActive;

    private Dictionary<string, Sprite> animationSpriteDictionary;

    /// <summary>
    /// Nothing happens before this call, because customSprite stays null until then.
    /// </summary>
    public void SetSpriteId(string resourcesPath, string oldSpriteId, string newSpriteId)
    {
        this.resourcesPath = resourcesPath;
        this.oldSpriteId = oldSpriteId;
        this.newSpriteId = newSpriteId;
        customSprite = GetComponent<GameImage>();
        animationSpriteDictionary = new Dictionary<string, Sprite>();

        this.SetSpriteActive(true);
    }

    public void SetSpriteActive(bool isActive)
    {
        this.isActive = isActive;
    }

    void LateUpdate()
    {
        if (!isActive)
        {
            return;
        }
        if (this.customSprite == null)
        {
            return;
        }

        string oldSpriteName = this.customSprite.Sprite.name;
        string newSpriteName = oldSpriteName.Replace(oldSpriteId, newSpriteId);
        // Failed loads are cached as null as well, so a missing variant is looked up only once.
        if (!animationSpriteDictionary.ContainsKey(newSpriteName))
        {
            Sprite newSprite = Resources.Load<Sprite>(resourcesPath + "/" + newSpriteName);
            animationSpriteDictionary.Add(newSpriteName, newSprite);
        }
        Sprite newSpriteToSet = animationSpriteDictionary[newSpriteName];
        if (newSpriteToSet != null)
        {
            customSprite.Sprite = newSpriteToSet;
        }
    }
}
