/*
 * Tracks the status effects on one player, keyed by effect, so a player holds at most one
 * controller per effect. AddStatus either refreshes an existing effect or ends the incompatible
 * ones and stores the new one. StartTurn ticks each effect and drops the ones that have ended. The
 * Can* queries return false as soon as any stored effect forbids the action. Effects that end are
 * parked in a second dictionary and deleted from the main one only after StartTurn's loop, and a
 * static helper decides, with a random roll for AI teams, whether an attempted status lands.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatusManager
{
    /// <summary>
    /// Holds the stored controllers by effect. Init creates this dictionary, so it must run before
    /// any other instance method.
    /// </summary>
    public Dictionary<StatusEffect, StatusController> statusDictionary { get; private set; }
    
    /// <summary>
    /// Holds controllers that RemoveStatus or StartTurn has ended but that still sit in
    /// statusDictionary. They are not ticked or ended again, and the next StartTurn deletes them.
    /// </summary>
    Dictionary<StatusEffect, StatusController> endedStatusDictionary = new Dictionary<StatusEffect, StatusController>();

    static List<StatusEffect> disablingStatusList;
    /// <summary>
    /// Read-only view of the list that the static constructor fills with Death, Freeze, Paralysis
    /// and Sleep.
    /// </summary>
    public static System.Collections.ObjectModel.ReadOnlyCollection<StatusEffect> DisablingStatusList;

    public void Init()
    {
        statusDictionary = new Dictionary<StatusEffect, StatusController>();
    }

    /// <summary>
    /// If the effect is already stored, the prefab is re-added only when that controller has not
    /// ended. An effect ended but not yet purged by StartTurn is therefore not refreshed. Otherwise
    /// the team records the infliction, incompatible effects are ended, and the new controller is
    /// initialised and stored.
    /// </summary>
    public void AddStatus(Player player, StatusController statusController)
    {
        if (HasStatus(statusController.Status))
        {
            StatusController controller = statusDictionary[statusController.Status];

            if (!controller.hasEnded)
            {
                controller.AddStatusPrefab(player);
            }
        }
        else
        {
            // The infliction is recorded with the player's id and the effect's name from ToString,
            // before any incompatible status is ended.
            player.team.AddInflictedStatus(player.playerConfig.id, statusController.Status.ToString());

            //If the new status is not compatible with one of the already inflicted, remove it.
            List<StatusEffect> statusToRemove = new List<StatusEffect>();
            // Keys are collected first and ended in a second loop. RemoveStatus only ends and
            // parks them, so they stay in statusDictionary until the next StartTurn.
            foreach(KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
            {
                if(statusController.IncompatibleStatusList.Contains(pair.Key))
                {
                    statusToRemove.Add(pair.Key);
                }
            }

            foreach(StatusEffect status in statusToRemove)
            {
                RemoveStatus(status);
            }

            statusController.Init(player);
            // Add cannot meet an existing key here, because the HasStatus branch above has already
            // handled that case.
            statusDictionary.Add(statusController.Status, statusController);
        }
    }

    /// <summary>
    /// Does nothing when the effect is absent. It does not check whether the stored controller has
    /// ended.
    /// </summary>
    public void SetStatusNumTurns(StatusEffect statusEffect, int numTurns)
    {
        if (statusDictionary.ContainsKey(statusEffect))
        {
            statusDictionary[statusEffect].SetNumTurns(numTurns);
        }
    }

    /// <summary>
    /// Ticks every controller not already parked, parks the ones that end during their tick, then
    /// deletes all parked ones and empties the parked set. For example, with Poison and Sleep
    /// stored, if Sleep ends on its tick only Poison remains afterwards.
    /// </summary>
    public void StartTurn()
    {
        //This has to be done due to the iterator not being able to remove status.
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            // Controllers ended by RemoveStatus since the last turn are not ticked again.
            if (!endedStatusDictionary.ContainsKey(pair.Key))
            {
                pair.Value.StartTurn();

                if (pair.Value.hasEnded)
                {
                    endedStatusDictionary.Add(pair.Key, pair.Value);
                }
            }
        }

        foreach(KeyValuePair<StatusEffect, StatusController> pair in endedStatusDictionary)
        {
            if (statusDictionary.ContainsKey(pair.Key))
            {
                statusDictionary.Remove(pair.Key);
            }
        }
        endedStatusDictionary.Clear();
    }

    /// <summary>
    /// All the Can* queries share one rule: they return true when nothing is stored and false as
    /// soon as any stored controller forbids the action, including ended controllers still awaiting
    /// purge.
    /// </summary>
    public bool CanPerformAction()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (!pair.Value.CanPerformAction)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanMove()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (!pair.Value.CanMove)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanBlock()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (!pair.Value.CanBlock)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanReceivePass()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if(!pair.Value.CanReceivePass)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanBeStunned()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (pair.Value.CanBeStunned == false)
            {
                return false;
            }
        }

        return true;
    }

    public bool CanBeAnimated()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (pair.Value.CanBeAnimated == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// For example, with Silence stored an ability with ap 0 passes and one with nonzero ap fails;
    /// adding Sleep then makes every ability fail.
    /// </summary>
    public bool CanUseAbility(AbilityData ability)
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (!pair.Value.CanUseAbility(ability))
            {
                return false;
            }
        }

        return true;
    }

    public bool CanBeTackledOrBattled()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (pair.Value.CanBeTackledOrBattled == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Ends the controller and parks it but leaves it in statusDictionary until the next StartTurn,
    /// so HasStatus still returns true in the meantime. A second call for the same effect is
    /// ignored.
    /// </summary>
    public void RemoveStatus(StatusEffect statusEffect)
    {
        if (HasStatus(statusEffect))
        {
            if (!endedStatusDictionary.ContainsKey(statusEffect))
            {
                StatusController controller = statusDictionary[statusEffect];
                controller.End();
                endedStatusDictionary.Add(controller.Status, controller);
            }
        }
    }

    /// <summary>
    /// Ends each controller not already parked, so none is ended twice, then empties both
    /// dictionaries.
    /// </summary>
    public void ClearAllStatus()
    {
        foreach(KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (!endedStatusDictionary.ContainsKey(pair.Key))
            {
                pair.Value.End();
            }
        }

        statusDictionary.Clear();
        endedStatusDictionary.Clear();
    }

    public bool HasStatus(StatusEffect statusEffect)
    {
        return statusDictionary.ContainsKey(statusEffect);
    }

    /// <summary>
    /// Returns true if any stored controller reports IsDisabling. It reads the controllers
    /// themselves, not DisablingStatusList.
    /// </summary>
    public bool HasDisablingStatus()
    {
        foreach (KeyValuePair<StatusEffect, StatusController> pair in statusDictionary)
        {
            if (pair.Value.IsDisabling)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// No status lands for None, for an effect the player already has, when an item protects
    /// against it, or when the team can take no more disabled players. Otherwise a human team is
    /// always hit, while an AI team is hit only if a roll from 0 to 1 is at most the status's
    /// aiProbability; 0.3 hits about three times in ten.
    /// </summary>
    public static InflictedStatusResult RetrieveHasInflictedStatus(StatusEffect status, Player player)
    {
        InflictedStatusResult inflictedStatusResult = new InflictedStatusResult();

        inflictedStatusResult.hasInflictedStatus = false;

        if (status != StatusEffect.None && !player.HasStatus(status))
        {
            inflictedStatusResult.hasItemProtection = player.playerConfig.playerCondition.HasItemStatusProtection(status);

            if (player.team.CanHaveMoreDisabledPlayers && !inflictedStatusResult.hasItemProtection)
            {
                StatusData statusData = StatusDatabase.RetrieveStatusData(status);
                float random = UnityEngine.Random.Range(0f, 1f);
                if(!player.team.isAI
                    || random <= statusData.aiProbability)
                {
                    inflictedStatusResult.hasInflictedStatus = true;
                }
            } 
        }

        return inflictedStatusResult;
    }

    /// <summary>
    /// Runs once before the class is first used, filling the disabling list and publishing it
    /// read-only.
    /// </summary>
    static PlayerStatusManager()
    {
        disablingStatusList = new List<StatusEffect>();

        disablingStatusList.Add(StatusEffect.Death);
        disablingStatusList.Add(StatusEffect.Freeze);
        disablingStatusList.Add(StatusEffect.Paralysis);
        disablingStatusList.Add(StatusEffect.Sleep);

        DisablingStatusList = disablingStatusList.AsReadOnly();
    }
}

/// <summary>
/// Result of RetrieveHasInflictedStatus. hasItemProtection is evaluated only when the status is not
/// None and not already on the player; otherwise it stays false.
/// </summary>
public class InflictedStatusResult
{
    public bool hasInflictedStatus;
    public bool hasItemProtection;
}
