/*
 * Defines the death status: it blocks every ability, plays the death animation when its prefab is
 * added, and lists the statuses it clears when it arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.deathStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Death;
        }
    }

    /// <summary>
    /// Returns false for any ability, so PlayerStatusManager.CanUseAbility reports false while
    /// death is present.
    /// </summary>
    public override bool CanUseAbility(AbilityData ability)
    {
        return false;
    }

    public override void DoAddPrefab(Player player)
    {
        player.playerAnimator.Death();
    }

    /// <summary>
    /// PlayerStatusManager.AddStatus ends each listed status already on the player before storing
    /// death. Death's own entry is never reached there, because an existing death goes through the
    /// HasStatus branch instead.
    /// </summary>
    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Poison);
            list.Add(StatusEffect.Freeze);
            list.Add(StatusEffect.Sleep);
            list.Add(StatusEffect.Tired);
            list.Add(StatusEffect.Silence);
            list.Add(StatusEffect.Paralysis);
            list.Add(StatusEffect.Naked);
            list.Add(StatusEffect.Death);
            list.Add(StatusEffect.Regen);
            list.Add(StatusEffect.Invisible);
            list.Add(StatusEffect.Haste);

            return list;
        }
    }
}
