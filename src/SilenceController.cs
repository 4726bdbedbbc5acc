/*
 * Defines the silence status, which allows only abilities whose ap is 0 and ends no other status
 * when added.
 */
using System.Collections.Generic;
using UnityEngine;

public class SilenceController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.silenceStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Silence;
        }
    }

    /// <summary>
    /// While silence is stored, PlayerStatusManager.CanUseAbility fails for any ability with
    /// nonzero ap.
    /// </summary>
    public override bool CanUseAbility(AbilityData ability)
    {
        return ability.ap == 0;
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
