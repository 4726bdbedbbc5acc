/*
 * Sprite builder for goalkeepers. It stores the team and player and colours only the skin and hair
 * sprites; the kit flag has no effect, and the two-argument Init forwards with useAwayKit false.
 */
using UnityEngine;

public class GKBuilder : SpriteBuilder {

    public override void Init(TeamConfig teamConfig, PlayerConfig playerConfig) {
        Init(teamConfig, playerConfig, false);
    }

    public override void Init(TeamConfig teamConfig, PlayerConfig playerConfig, bool useAwayKit) {
        this.teamConfig = teamConfig;
        this.playerConfig = playerConfig;

        spriteSkin.Color = playerConfig.skinColor;
        spriteHair.Color = playerConfig.hairColor;
    }
}
