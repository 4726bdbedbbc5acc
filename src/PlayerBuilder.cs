using UnityEngine;

/// <summary>
/// Colours a player's layered sprites: skin, hair and three kit parts. Init stores the configs and
/// applies home or away colours, and the status methods overwrite the same five sprites with
/// palette colours. SetColor(bool) must be called to bring back the team look after a status tint,
/// because nothing else resets it.
/// </summary>
public class PlayerBuilder : SpriteBuilder {

    public GameImage spriteKit1;
    public GameImage spriteKit2;
    public GameImage spriteKit3;

    public override void Init(TeamConfig teamConfig, PlayerConfig playerConfig) {
        // The two-argument form always dresses the player in the home kit.
        Init(teamConfig, playerConfig, false);
    }

    public override void Init(TeamConfig teamConfig, PlayerConfig playerConfig, bool useAwayKit) {
        this.teamConfig = teamConfig;
        this.playerConfig = playerConfig;

        // SetColor(bool) reads the stored configs, so both fields must be assigned before this
        // call.
        SetColor(useAwayKit);
    }

    public void SetColor(bool useAwayKit) {
        if (useAwayKit) {
            SetColor(playerConfig.skinColor, playerConfig.hairColor, teamConfig.awayKitColor1, teamConfig.awayKitColor2, teamConfig.awayKitColor3);

        } else {
            SetColor(playerConfig.skinColor, playerConfig.hairColor, teamConfig.kitColor1, teamConfig.kitColor2, teamConfig.kitColor3);
        }
    }

    /// <summary>
    /// Writes each colour straight to its sprite; no other state is kept, so a later call fully
    /// replaces earlier tints.
    /// </summary>
    public void SetColor(Color skinColor, Color hairColor, Color kitColor1, Color kitColor2, Color kitColor3) {
        spriteSkin.Color = skinColor;
        spriteHair.Color = hairColor;
        spriteKit1.Color = kitColor1;
        spriteKit2.Color = kitColor2;
        spriteKit3.Color = kitColor3;
    }

    /// <summary>
    /// Reads fixed indices 0 to 3 of the frozen palette, so that list needs at least four entries;
    /// Poison and Regen read indices 0 to 2 of theirs.
    /// </summary>
    public void SetFrozen() {
        spriteSkin.Color = ColorPalette.frozenColorList[1];
        spriteHair.Color = ColorPalette.frozenColorList[3];
        spriteKit1.Color = ColorPalette.frozenColorList[2];
        spriteKit2.Color = ColorPalette.frozenColorList[3];
        spriteKit3.Color = ColorPalette.frozenColorList[0];
    }

    public void SetPoison() {
        spriteSkin.Color = ColorPalette.PoisonColorList[0];
        spriteHair.Color = ColorPalette.PoisonColorList[2];
        spriteKit1.Color = ColorPalette.PoisonColorList[0];
        spriteKit2.Color = ColorPalette.PoisonColorList[2];
        spriteKit3.Color = ColorPalette.PoisonColorList[1];
    }

    public void SetRegen() {
        spriteSkin.Color = ColorPalette.RegenColorList[0];
        spriteHair.Color = ColorPalette.RegenColorList[2];
        spriteKit1.Color = ColorPalette.RegenColorList[0];
        spriteKit2.Color = ColorPalette.RegenColorList[2];
        spriteKit3.Color = ColorPalette.RegenColorList[1];
    }

}
