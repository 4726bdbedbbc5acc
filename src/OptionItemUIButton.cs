/*
 * Menu list entry that cycles through a list of title/value options. A click advances to the next
 * option with wrap-around, and every index change made through SetIndex updates the value label
 * and raises OnValueChanged with the selected value. Text colours follow the active, highlight and
 * pressed states. Gamepad mode turns on automatic navigation through a GUIManager subscription
 * that DoDestroy removes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class OptionItemUIButton : UIMenuListItem {

	public Text title;
	public Text valueTitle;
	public List<MultiButtonPair> options;

	public int currentIndex {get; private set;}

	public event Action<object> OnValueChanged;

	/// <summary>
	/// The value label is read from the passed list before that list is stored, using currentIndex
	/// as it stands (0 unless SetIndex ran earlier); no OnValueChanged is raised here.
	/// </summary>
	public void Init(string title, List<MultiButtonPair> options) {
		this.title.text = title;
		this.valueTitle.text = options[currentIndex].title;
		this.options = options;
		this.onClick += OnOptionButtonClicked;
		HandleOnInputMethodChange(GUIManager.Instance.currentInputMode);
		GUIManager.Instance.OnInputModeChange += HandleOnInputMethodChange;
	}

	/// <summary>
	/// Drops the GUIManager subscription so the singleton keeps no handler for a destroyed item.
	/// </summary>
	protected override void DoDestroy() {
		GUIManager.Instance.OnInputModeChange -= HandleOnInputMethodChange;
	}

	/// <summary>
	/// Wraps by a single rule rather than by modulo: with 3 options, -1 becomes 2 and any index
	/// above 2 becomes 0, so SetIndex(5) selects 0.
	/// </summary>
	public void SetIndex(int index) {
		currentIndex = index;
		if (currentIndex < 0) {
			currentIndex = options.Count - 1;
		} else if (currentIndex > options.Count - 1) {
			currentIndex = 0;
		}
		UpdateIndex();
	}

	/// <summary>
	/// Matches by value.ToString(). If nothing matches, an error is logged and the index stays
	/// unchanged.
	/// </summary>
	public void SetIndexByValue(string value) {
		for (int i = 0; i < options.Count; i++) {
			if (options[i].value.ToString() == value) {
				SetIndex(i);
				return;
			}
		}
		Debug.LogError("OptionItem " + name + " has no option with value: " + value);
	}

	/// <summary>
	/// Unboxes each value as bool, so every option value must be a boxed bool.
	/// </summary>
	public void SetIndexByValue(bool value) {
		for (int i = 0; i < options.Count; i++) {
			if ((bool)options[i].value == value) {
				SetIndex(i);
				return;
			}
		}
		Debug.LogError("OptionItem " + name + " has no option with value: " + value);
	}

	/// <summary>
	/// Refreshes the label only, without raising OnValueChanged.
	/// </summary>
	public void UpdateCurrentValueLabel() {
		valueTitle.text = options[currentIndex].title;
	}

	private void OnOptionButtonClicked() {
		SetIndex(currentIndex + 1);
	}

	private void UpdateIndex() {
		valueTitle.text = options[currentIndex].title;
		if (OnValueChanged != null) {
			OnValueChanged(CurrentValue);
		}
	}

	public override void SetActive(bool isActive) {
		base.SetActive(isActive);
		title.color = isActive ? normalTextColor : disabledTextColor;
		valueTitle.color = isActive ? normalTextColor : disabledTextColor;
	}

	/// <summary>
	/// Inactive items ignore pointer and selection states, which keeps the disabled colours set in
	/// SetActive.
	/// </summary>
	public override void OnSelectOrEnter() {
		if (!isActive) return;
		title.color = ColorPalette.menuHighlight;
		valueTitle.color = ColorPalette.menuHighlight;
		base.OnSelectOrEnter();
	}

	public override void OnDeselectOrExit() {
		if (!isActive) return;
		title.color = Color.white;
		valueTitle.color = Color.white;
		base.OnDeselectOrExit();
	}

	public override void OnDown() {
		if (!isActive) return;
		title.color = ColorPalette.menuPressed;
		valueTitle.color = ColorPalette.menuPressed;
	}

	public override void OnUp() {
		if (!isActive) return;
		title.color = ColorPalette.menuHighlight;
		valueTitle.color = ColorPalette.menuHighlight;
	}

	/// <summary>
	/// Only gamepad mode gets automatic navigation; all other modes turn navigation off.
	/// </summary>
	private void HandleOnInputMethodChange(InputMode inputMode){
		if (inputMode == InputMode.Gamepad) {
			button.navigation = new Navigation {mode = Navigation.Mode.Automatic};
		} else {
			button.navigation = new Navigation {mode = Navigation.Mode.None};
		}
	}

	public object CurrentValue {
		get {return options[currentIndex].value;}
	}
}

/// <summary>
/// Display title paired with the value that CurrentValue returns while this option is selected.
/// </summary>
public class MultiButtonPair {
	public string title;
	public object value;

	public MultiButtonPair(string title, object value) {
		this.title = title;
		this.value = value;
	}
}
