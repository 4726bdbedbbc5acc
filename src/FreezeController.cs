/*
 * Defines the freeze status, which blocks every ability, shows the frozen pose and plays its sound
 * when its prefab is added, and resets the animator when it ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreezeController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.freezeStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Freeze;
        }
    }

    public override void DoAddPrefab(Player player)
    {
        player.playerAnimator.SetFrozen();
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Frozen);
    }

    /// <summary>
    /// The animator is reset only when a player is assigned; base.End runs in either case.
    /// </summary>
    public override void End()
    {
        if(player != null)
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
    /// When freeze is added, PlayerStatusManager.AddStatus ends any of these statuses the player
    /// already has.
    /// </summary>
    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Poison);
            list.Add(StatusEffect.Sleep);
            list.Add(StatusEffect.Paralysis);
            list.Add(StatusEffect.Regen);
            list.Add(StatusEffect.Invisible);
            list.Add(StatusEffect.Haste);

            return list;
        }
    }
}
