using UnityEngine;

/// <summary>
/// Base component that holds the skin and hair sprites and the team and player configs; subclasses
/// fill the configs in Init and colour their own sprites.
/// </summary>
public abstract class SpriteBuilder : MonoBehaviour {

    public GameImage spriteSkin;
    public GameImage spriteHair;

    protected TeamConfig teamConfig;
    protected PlayerConfig playerConfig;

    public abstract void Init(TeamConfig team, PlayerConfig player);
    public abstract void Init(TeamConfig team, PlayerConfig player, bool useAwayKit);
}
