/*
 * Assembles a team emblem from layered UI images and a team name label. UpdateData sets the base,
 * top, center and bottom pieces, loading each sprite from Resources by piece id and suffix. It
 * then tints the base layers; shade layers keep their own colors. The bottom piece also moves the
 * team name label to a vertical position looked up by bottom id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmblemBuilder : MonoBehaviour
{
    public Text teamName;
    public Image baseBaseImage;
    public Image baseShadeImage;
    public Image topColor01BaseImage;
    public Image topColor02BaseImage;
    public Image topShadeImage;
    public Image centerBaseImage;
    public Image bottomFrontBaseImage;
    public Image bottomFrontShadeImage;
    public Image bottomBackBaseImage;
    public Image bottomBackShadeImage;

    /// <summary>
    /// Label y position for each bottom piece id. Because it is built in Awake, updateBottom works
    /// only after Awake, and only with one of these ten ids; any other id throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<string, float> teamNameLabelPosition;

    void Awake()
    {
        teamNameLabelPosition = new Dictionary<string, float>();
    
        teamNameLabelPosition.Add("Bottom01", -77.5f);
        teamNameLabelPosition.Add("Bottom02", -85f);
        teamNameLabelPosition.Add("Bottom03", -85f);
        teamNameLabelPosition.Add("Bottom04", -85f);
        teamNameLabelPosition.Add("Bottom05", -112.5f);

        teamNameLabelPosition.Add("Bottom06", -89f);
        teamNameLabelPosition.Add("Bottom07", -114f);

        teamNameLabelPosition.Add("Bottom08", -86.5f);
        teamNameLabelPosition.Add("Bottom09", -80f);
        teamNameLabelPosition.Add("Bottom10", -85f);
    }

    public void UpdateData(EmblemData emblemData)
    {
        teamName.text = emblemData.teamName;

        updateBase(emblemData.baseId);
        updateBaseColor(emblemData.baseColor);

        updateTop(emblemData.topId);
        updateTopColor(emblemData.topColor01, emblemData.topColor02);

        updateCenter(emblemData.centerId);

        updateBottom(emblemData.bottomId);
        updateBottomColor(emblemData.bottomColor);
    }

    public void updateBase(string baseId)
    {
        // Each path is "Sprites/Emblems/Pieces/Emblem_" + id + suffix. A missing resource loads as
        // null and leaves the image without a sprite.
        baseBaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + baseId + "_base");
        baseShadeImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + baseId + "_shade");
    }

    public void updateBaseColor(Color baseColor)
    {
        baseBaseImage.color = baseColor;
    }

    public void updateTop(string topId)
    {
        topColor01BaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + topId + "_color1");
        topColor02BaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + topId + "_color2");
        topShadeImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + topId + "_shade");
    }

    public void updateTopColor(Color topColor01, Color topColor02)
    {
        topColor01BaseImage.color = topColor01;
        topColor02BaseImage.color = topColor02;
    }

    public void updateCenter(string centerId)
    {
        // The center piece has a single layer and no tint method.
        centerBaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + centerId + "_base");
    }

    public void updateBottom(string bottomId)
    {
        bottomFrontBaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + bottomId + "_frontbase");
        bottomFrontShadeImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + bottomId + "_frontshade");
        bottomBackBaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + bottomId + "_backbase");
        bottomBackShadeImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/Pieces/Emblem_" + bottomId + "_backshade");

        // Only y changes. For example, "Bottom05" puts the label at -112.5 while x and z are kept.
        teamName.transform.localPosition = new Vector3(teamName.transform.localPosition.x, teamNameLabelPosition[bottomId], teamName.transform.localPosition.z);
    }

    public void updateBottomColor(Color bottomColor)
    {
        // Front and back base layers share the bottom color; the shade layers are not tinted.
        bottomFrontBaseImage.color = bottomColor;
        bottomBackBaseImage.color = bottomColor;
    }
}
