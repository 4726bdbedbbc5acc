/*
 * Defines the regen status, which restores a share of max SP at each turn start and shows the gain
 * as floating text. It plays its pose and sound when its prefab is added, clears the pose when it
 * ends, and ends poison when it is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegenController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.regenStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Regen;
        }
    }

    public override void StartTurn()
    {
        // For example, max SP 80 times a RegenSPPercentage of 0.25 gives floor(20.0) = 20, shown
        // as "+20 SP".
        int turnSP = Mathf.FloorToInt(player.playerConfig.playerCondition.RetrieveMaxSP(player.team.teamConfig.level, player.team.teamConfig.maxLevel, player.team.teamConfig.statModifier) * GameConfig.RegenSPPercentage);
        string spText = "+" + turnSP + " SP";
        // The gain is applied and shown before base.StartTurn runs.
        player.UpdateSP(turnSP);
        player.ShowRiser(spText, ColorPalette.darkGreen);

        base.StartTurn();
    }

    public override void DoAddPrefab(Player player)
    {
        player.playerAnimator.SetRegen();

        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Regen);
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

    int RetrieveTurnSPValue()
    {
        return Mathf.FloorToInt(player.playerConfig.playerCondition.RetrieveMaxSP(player.team.teamConfig.level, player.team.teamConfig.maxLevel, player.team.teamConfig.statModifier) * 0.1f);
    }

    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Poison);

            return list;
        }
    }
}
