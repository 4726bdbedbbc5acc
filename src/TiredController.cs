/*
 * Defines the tired status, which uses its own prefab, allows any ability, does nothing extra when
 * its prefab is added, and ends no other status when added.
 */
using System.Collections.Generic;
using UnityEngine;

public class TiredController:StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.tiredStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Tired;
        }
    }

    public override bool CanUseAbility(AbilityData ability)
    {
        return true;
    }

    /// <summary>
    /// The override is empty, so adding the prefab triggers no animation or sound here.
    /// </summary>
    public override void DoAddPrefab(Player player)
    {
    }

    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();
            return list;
        }
    }
}
