/*
 * Defines the invisible status, which has no prefab, turns the animator's invisible mode on when
 * added and off when it ends, and allows any ability.
 */
using System.Collections.Generic;
using UnityEngine;

public class InvisibleController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return null;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Invisible;
        }
    }

    public override void DoAddPrefab(Player player)
    {
        player.playerAnimator.SetInvisible(true);
    }

    /// <summary>
    /// Invisibility is switched off only when a player is assigned; base.End runs in either case.
    /// </summary>
    public override void End()
    {
        if (player != null)
        {
            player.playerAnimator.SetInvisible(false);
        }

        base.End();
    }

    public override bool CanUseAbility(AbilityData ability)
    {
        return true;
    }

    /// <summary>
    /// The list is empty, so adding invisible ends no other status.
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
