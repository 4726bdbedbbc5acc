/*
 * Defines the paralysis status, which plays a damage animation as it starts, allows any ability,
 * and ends sleep and haste when it is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParalysisController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.paralysisStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Paralysis;
        }
    }

    public override bool CanUseAbility(AbilityData ability)
    {
        return true;
    }

    /// <summary>
    /// The damage animation plays once here. A repeat paralysis on the same player goes through
    /// AddStatusPrefab instead and does not replay it.
    /// </summary>
    public override void Init(Player player)
    {
        base.Init(player);
        player.playerAnimator.Damage();
    }

    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Sleep);
            list.Add(StatusEffect.Haste);

            return list;
        }
    }
}
