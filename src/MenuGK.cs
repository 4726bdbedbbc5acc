/*
 * Menu portrait built from tinted hair and skin images and from hair and face sprites loaded by id
 * from Resources; Init applies a player config's colours and sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGK : MonoBehaviour
{
    /// <summary>
    /// Sprite ids are appended to this path, so a hair id of h1 loads
    /// Sprites/Menu/Player/Player_h1.
    /// </summary>
    protected const string SpritePath = "Sprites/Menu/Player/Player_";

    public Image HairSprite;
    public Image SkinSprite;
    public Image FaceSprite;

    public virtual void Init(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        updateSkinColor(playerConfig.skinColor);
        updateHairColor(playerConfig.hairColor);
        UpdateHair(playerConfig.hairId);
        UpdateFace(playerConfig.faceId);
    }

    public void updateSkinColor(Color color)
    {
        SkinSprite.color = color;
    }

    public void updateHairColor(Color color)
    {
        HairSprite.color = color;
    }

    public void UpdateHair(string hairId)
    {
        HairSprite.sprite = Resources.Load<Sprite>(SpritePath + hairId);
    }

    public void UpdateFace(string faceId)
    {
        FaceSprite.sprite = Resources.Load<Sprite>(SpritePath + faceId);
    }
}
