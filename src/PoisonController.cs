/*
 * Defines the poison status, which deals damage at each turn start that is capped at one below max
 * SP. It plays its pose and sound when its prefab is added, clears the pose when it ends, and ends
 * freeze and regen when it is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoisonController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.poisonStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Poison;
        }
    }

    /// <summary>
    /// Damage is max SP times GameConfig.PoisonSPPercentage, floored, then clamped to the range 0
    /// to maxSP-1. For example, max SP 57 with a percentage of 0.1 gives floor(5.7) = 5. With max
    /// SP 1 the cap is 0, so no damage is dealt.
    /// </summary>
    public override void StartTurn()
    {
        int maxSP = player.playerConfig.playerCondition.RetrieveMaxSP(player.team.teamConfig.level, player.team.teamConfig.maxLevel, player.team.teamConfig.statModifier);
        int damage = Mathf.FloorToInt(maxSP * GameConfig.PoisonSPPercentage);
        damage = Mathf.Clamp(damage, 0, maxSP - 1);
        player.InflictDamage(damage, ColorPalette.darkPurple);
        // The poison pose is re-applied every turn, before base.StartTurn runs.
        player.playerAnimator.SetPoison();
        
        base.StartTurn();
    }

    public override void DoAddPrefab(Player player)
    {
        player.playerAnimator.SetPoison();
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Poison);
    }

    /// <summary>
    /// The animator is reset only when a player is assigned; base.End runs in either case.
    /// </summary>
    public override void End()
    {
        if (player != null)
        {
            player.playerAnimator.SetNoStatus();
        }
        
        base.End();
    }

    public override bool CanUseAbility(AbilityData ability)
    {
        return true;
    }

    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Freeze);
            list.Add(StatusEffect.Regen);

            return list;
        }
    }
}
