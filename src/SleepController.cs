/*
 * Defines the sleep status, which blocks every ability, shows the sleep pose when its prefab is
 * added, and resets the animator when it ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class SleepController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.sleepStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Sleep;
        }
    }

    public override void DoAddPrefab(Player player)
    {
        player.playerAnimator.SetSleep();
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
        return false;
    }

    /// <summary>
    /// Sleep ends paralysis and haste, and each of those lists sleep and the other, so adding any
    /// one of the three ends the others.
    /// </summary>
    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Paralysis);
            list.Add(StatusEffect.Haste);

            return list;
        }
    }
}
