using UnityEngine;
using UnityEngine.UI;

public class PlayerActionPowerItem : MonoBehaviour {

    public Text powerLabel;
    public Text powerValueLabel;
    public Text abilityNameLabel;

    public void Init() {
        Hide();
    }

    public void Show(int power, string powerText, string abilityName) {
        gameObject.SetActive(true);
        powerLabel.text = powerText;
        abilityNameLabel.text = abilityName;
        UpdatePower(power);
    }

    public void UpdatePower(int power) {
        powerValueLabel.text = power.ToString();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
