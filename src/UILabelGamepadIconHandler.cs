/*
 * Keeps a TextMeshPro label's sprite asset matched to the current gamepad type, Switch controller
 * mode and language. It applies the asset at Awake and again on each gamepad-type change event,
 * and unsubscribes on destroy if the GUI manager still exists. The language is read only when one
 * of these updates runs.
 */
using UnityEngine;
using TMPro;


public class UILabelGamepadIconHandler : MonoBehaviour {

	private TextMeshProUGUI label;

	void Awake() {
		this.label = GetComponent<TextMeshProUGUI> ();

		this.HandleOnControllerChange (GUIManager.Instance.currentGamepadType, GUIManager.Instance.CurrentSwitchControllerMode );
		GUIManager.Instance.OnGamepadTypeChange += this.HandleOnControllerChange;

	}

	void OnDestroy() {
		if (GUIManager.Instance != null) {
			GUIManager.Instance.OnGamepadTypeChange -= this.HandleOnControllerChange;
		}
	}

	void HandleOnControllerChange (GamepadType gamepadType, SwitchControllerMode switchControllerMode ) {
		this.label.spriteAsset = Singleton<GamePadIconDatabase>.Instance.RetrieveSpriteAsset (gamepadType, switchControllerMode, Singleton<LanguageManager>.Instance.currentLanguage );
	}
}
