/*
 * Defines the naked status, which uses its own prefab, allows any ability and ends no other status
 * when added.
 */
using System.Collections.Generic;
using UnityEngine;

public class NakedController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.nakedStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Naked;
        }
    }

    public override bool CanUseAbility(AbilityData ability)
    {
        return true;
    }

    /// <summary>
    /// The list is empty, so PlayerStatusManager.AddStatus removes nothing when this status
    /// arrives.
    /// </summary>
    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            return list;
        }
    }
}
