/*
 * Uses a team's custom emblem data when it has any; otherwise shows the team name and a sprite
 * loaded by team id from Resources.
 */
using UnityEngine;

public class TeamEmblem : EmblemBuilder
{
    public void Init(TeamConfig teamConfig)
    {
        if (teamConfig.emblemData != null)
        {
            UpdateData(teamConfig.emblemData);
        }
        else
        {
            teamName.text = teamConfig.name;
            baseBaseImage.sprite = Resources.Load<Sprite>("Sprites/Emblems/" + teamConfig.id);
        }
    }
}
