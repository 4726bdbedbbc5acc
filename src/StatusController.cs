/*
 * Base for one status effect on a player. Subclasses name the effect, its prefab, the effects it
 * clashes with, and its ability rule. This class loads the effect's data, counts down its turns,
 * and shows or removes its visual. Init must come first, because the Can* flags read the data it
 * loads. After End, every Can* flag returns true and IsDisabling returns false, so an ended status
 * no longer restricts the player.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class StatusController
{
    protected Player player;

    StatusData statusData;
    GameObject statusObject;
    int numTurns;

    public bool hasEnded { get; private set; }

    public abstract GameObject StatusPrefab { get; }

    public abstract StatusEffect Status { get; }

    public abstract List<StatusEffect> IncompatibleStatusList { get; }

    public abstract bool CanUseAbility(AbilityData ability);

    public virtual void Init(Player player)
    {
        statusData = StatusDatabase.RetrieveStatusData(Status);
        numTurns = statusData.numTurnsActive;
        AddStatusPrefab(player);
    }

    public void AddStatusPrefab(Player player)
    {
        this.player = player;
        // Removes the previous visual first, so re-attaching to a player leaves one instance, not
        // two.
        RemoveStatusPrefab();
        DoAddPrefab(player);
    }

    public virtual void DoAddPrefab(Player player)
    {
        if (StatusPrefab != null)
        {
            // Parented to the player, so the visual moves with them.
            statusObject = Object.Instantiate(StatusPrefab, player.transform);
        }
    }

    public void RemoveStatusPrefab()
    {
        if (statusObject != null)
        {
            Object.Destroy(statusObject);
            // Cleared, so later remove calls do nothing.
            statusObject = null;
        }
    }

    public void SetNumTurns(int numTurns)
    {
        // Sets the count without ending the status; setting 0 makes it last until removed.
        this.numTurns = numTurns;
    }

    // A status with 0 turns lasts until it is removed.
    public virtual void StartTurn()
    {
        // For example, 2 turns: the first start leaves 1, and the second reaches 0 and ends it. A
        // negative count is never decremented, so it never ends here.
        if (numTurns > 0 && --numTurns == 0)
        {
            End();
        }
    }

    public virtual void End()
    {
        hasEnded = true;
        RemoveStatusPrefab();
    }

    public bool CanPerformAction { get { return hasEnded || statusData.canPerformAction; } }
    public bool CanMove { get { return hasEnded || statusData.canMove; } }
    public bool CanBlock { get { return hasEnded || statusData.canBlock; } }
    public bool CanReceivePass { get { return hasEnded || statusData.canReceivePass; } }
    public bool CanBeStunned { get { return hasEnded || statusData.canBeStunned; } }
    public bool CanBeAnimated { get { return hasEnded || statusData.canBeAnimated; } }
    public bool CanBeTackledOrBattled { get { return hasEnded || statusData.canBeTackledOrBattled; } }
    public bool IsDisabling { get { return !hasEnded && statusData.isDisabling; } }
}
