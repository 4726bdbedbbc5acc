/*
 * Adds kit layers to the portrait, loading one sprite per layer from the kit id and tinting the
 * first three with the team's kit colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPlayer : MenuGK
{
    public Image[] kitSpriteList;

    public string CurrentKitId { get; private set; }

    public override void Init(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        base.Init(teamConfig, playerConfig);
        UpdateKit(teamConfig.kitId);
        // Indexes 0 to 2 are set here, so at least three kit images are needed.
        updateKitColor(0, teamConfig.kitColor1);
        updateKitColor(1, teamConfig.kitColor2);
        updateKitColor(2, teamConfig.kitColor3);
    }

    public void UpdateKit(string kitId)
    {
        CurrentKitId = kitId;
        for (int i = 0; i < kitSpriteList.Length; i++)
        {
            // Layer files are numbered from 1 with a leading zero, so layer 0 of kit k loads
            // Player_k_01.
            kitSpriteList[i].sprite = Resources.Load<Sprite>(SpritePath + kitId + "_0" + (i + 1));
        }
    }

    public void updateKitColor(int index, Color color)
    {
        kitSpriteList[index].color = color;
    }
}
