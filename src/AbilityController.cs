/*
 * Applies a cast ability. A barrier puts a barrier owned by the caster on each square
 * RetrieveBarrierIndexList gives for the cast square. Any other ability sets its status on the
 * caster, and deception also plays its sound.
 */
using System;

/// <summary>
/// Applies an "ability" type ability (barrier, regenerate, deception, haste...) cast by a player.
/// </summary>
public class AbilityController
{
    private Board board;

    public AbilityController(Board board)
    {
        this.board = board;
    }

    public void Execute(CastAbilityData castAbilityData, Action onEnd)
    {
        Player player = castAbilityData.castPlayer;
        AbilityData abilityData = castAbilityData.abilityData;

        if (abilityData.id == SkillId.Barrier)
        {
            foreach (SquareIndex index in board.RetrieveBarrierIndexList(castAbilityData.castIndex))
            {
                board.AddBarrierToSquare(index, player);
            }
        }
        else
        {
            if (abilityData.id == SkillId.Deception)
            {
                Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.Deception);
            }
            player.SetStatus(abilityData.status);
        }

        // Every cast, barrier or not, is recorded on the team and its cost is charged before onEnd
        // runs, so both are done when the caller continues.
        player.team.AddUsedAbility(player.playerConfig.id, abilityData.id);
        player.ApplyAbilityCost(abilityData);

        if (onEnd != null)
        {
            onEnd();
        }
    }
}
