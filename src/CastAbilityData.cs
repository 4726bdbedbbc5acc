/// <summary>
/// Bundles the player casting an ability, the square it is cast on, and the ability's data.
/// </summary>
public class CastAbilityData
{
    public Player castPlayer;
    public SquareIndex castIndex;
    public AbilityData abilityData;

    public CastAbilityData(Player castPlayer, SquareIndex castIndex, AbilityData abilityData)
    {
        this.castPlayer = castPlayer;
        this.castIndex = castIndex;
        this.abilityData = abilityData;
    }
}
