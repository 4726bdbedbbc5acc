/*
 * Defines the haste status, which gives the player one extra move when it starts, plays a sound
 * when its prefab is added, and allows any ability.
 */
using System.Collections.Generic;
using UnityEngine;

public class HasteController : StatusController
{
    public override GameObject StatusPrefab
    {
        get
        {
            return EntityManager.Instance.hasteStatusPrefab;
        }
    }

    public override StatusEffect Status
    {
        get
        {
            return StatusEffect.Haste;
        }
    }

    /// <summary>
    /// base.Init runs first, and then the move count rises by one from its current value, so 2
    /// moves become 3. A repeat haste on the same player only re-adds the prefab and does not reach
    /// Init, so the bonus is applied once.
    /// </summary>
    public override void Init(Player player)
    {
        base.Init(player);

        player.UpdateNumMoves(player.numMoves + 1);
    }

    public override void DoAddPrefab(Player player)
    {
        AudioManager.Instance.PlaySFX(AudioDatabase.Instance.Haste);
    }

    public override bool CanUseAbility(AbilityData ability)
    {
        return true;
    }

    public override List<StatusEffect> IncompatibleStatusList
    {
        get
        {
            List<StatusEffect> list = new List<StatusEffect>();

            list.Add(StatusEffect.Sleep);
            list.Add(StatusEffect.Paralysis);

            return list;
        }
    }
}
