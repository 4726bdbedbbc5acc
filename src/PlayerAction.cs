using UnityEngine;
using UnityEngine.UI;

// A player's panel in an action menu: head, name and, when there is one, the ability and its value.
public class PlayerAction : MonoBehaviour {
    public PlayerHead_UI playerHead;
    public Text playerName;
    public Text abilityName;
    public Text valueLabel;

    public void Init(Player player, string abilityId, int value, bool showValue) {
        playerHead.Init(player);
        playerName.text = (player.playerConfig.ShortName + " (" + player.playerConfig.position + ")").ToUpper();

        bool hasAbility = abilityId != "none";
        abilityName.gameObject.SetActive(hasAbility);
        if (hasAbility) {
            abilityName.text = AbilityDatabase.RetrieveAbilityData(abilityId).name.ToUpper();
        }

        valueLabel.gameObject.SetActive(showValue);
        valueLabel.text = value.ToString();
    }
}
