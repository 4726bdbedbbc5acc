/*
 * Edit-mode twin of CustomSpriteAnimator: it reads its path and ids from public fields and also
 * runs outside play mode, so sprite swaps show in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CustomSpriteAnimatorEditor : MonoBehaviour
{
    public GameImage customSprite { get; private set; }
    public string resourcesPath;
    public string oldSpriteId;
    public string newSpriteId;

    private Dictionary<string, Sprite> animationSpriteDictionary;

    void LateUpdate()
    {
        customSprite = GetComponent<GameImage>();
        // The cache is rebuilt on every call, so the variant is loaded from Resources again each
        // frame.
        animationSpriteDictionary = new Dictionary<string, Sprite>();
        if (this.customSprite == null)
        {
            return;
        }

        string oldSpriteName = this.customSprite.Sprite.name;
        string newSpriteName = oldSpriteName.Replace(oldSpriteId, newSpriteId);
        if (!animationSpriteDictionary.ContainsKey(newSpriteName))
        {
            Sprite newSprite = Resources.Load<Sprite>(resourcesPath + "/" + newSpriteName);
            animationSpriteDictionary.Add(newSpriteName, newSprite);
        }

        if (animationSpriteDictionary[newSpriteName] != null)
        {
            customSprite.Sprite = animationSpriteDictionary[newSpriteName];
        }
    }
}
