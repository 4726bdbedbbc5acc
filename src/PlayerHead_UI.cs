/*
 * Builds a small player portrait from hair, face and kit sprites loaded by id from Resources, plus
 * skin and hair tints. Goalkeepers always use Kit01 with fixed base and trim colours, while
 * outfield players use the team's home or away kit colours 1 and 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHead_UI : MonoBehaviour {
	public Image hair;
	public Image face;
	public Image kit;
	public Image skin;
	public Image kitBase;

	public void Init (Player player)
	{
		// Takes the kit choice from the player's team, so player.team must be set.
		Init (player.team.teamConfig, player.playerConfig, player.team.useAwayKit);
	}

	public void Init(TeamConfig teamConfig, PlayerConfig playerConfig, bool useAwayKit)
	{
		string kitId = playerConfig.isGK ? KitId.Kit01 : teamConfig.kitId;
		hair.sprite = Resources.Load<Sprite>("Sprites/Menu/PlayerHead/PlayerHead_"+playerConfig.hairId);
		face.sprite = Resources.Load<Sprite>("Sprites/Menu/PlayerHead/PlayerHead_"+playerConfig.faceId);
		kit.sprite = Resources.Load<Sprite>("Sprites/Menu/PlayerHead/PlayerHead_"+kitId);
		skin.color = playerConfig.skinColor;
		hair.color = playerConfig.hairColor;

		if (useAwayKit)
		{
			kitBase.color = playerConfig.isGK ? ColorPalette.hexToColor("323232") : teamConfig.awayKitColor1;
			kit.color = playerConfig.isGK ? ColorPalette.hexToColor("FFFFFF") : teamConfig.awayKitColor3;
		}
		else
		{
			kitBase.color = playerConfig.isGK ? ColorPalette.hexToColor("323232") : teamConfig.kitColor1;
			kit.color = playerConfig.isGK ? ColorPalette.hexToColor("FFFFFF") : teamConfig.kitColor3;
		}
	}
}
