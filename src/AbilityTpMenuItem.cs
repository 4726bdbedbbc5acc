/*
 * Fills one ability row with the upper-cased ability name and a TP bar whose value is the saved
 * player TP, or 0 when no saved record exists, clamped between 0 and the ability's TP maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityTpMenuItem : MonoBehaviour
{
    public Text abilityName;
    public SPBar tpBar;

    public void Init(string playerId, string abilityId)
    {
		UserPlayerAbility upa = PlayerAbilityStore.RetrieveUserPlayerAbility(GameConfig.gameSaveId, playerId, abilityId);
        AbilityData ability = AbilityDatabase.RetrieveAbilityData(abilityId);

		int tp = upa != null ? upa.playerTp : 0; 
		tp = Mathf.Clamp(tp, 0, ability.tp);

        abilityName.text = ability.name.ToUpper();
        tpBar.Init("TP", tp, ability.tp);
    }
}
