/*
 * Message pop-up with one OK button: Init sets the text and plays Show, a click plays Hide, and
 * OnOkClick fires only after the Hide animation ends.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class OkMenu : UIMenu {

	public Text label;
	public UIButton okButton;
	public CustomAnimationHandler popUpAnimationHandler;

	public event Action OnOkClick;

	public void Init(string message) {
		label.text = message.ToUpper();
		okButton.SetText(LocalisationManager.Retrieve("ok").ToUpper());
		okButton.onClick += HandleOnOkButtonClick;
		popUpAnimationHandler.Play("Show");
	}

	/// <summary>
	/// Removing the handler first means further clicks during the Hide animation do nothing.
	/// </summary>
	private void HandleOnOkButtonClick() {
		okButton.onClick -= HandleOnOkButtonClick;
		popUpAnimationHandler.Play("Hide");
		popUpAnimationHandler.OnAnimationEnd += OnAnimationEnd;
	}

	private void OnAnimationEnd(string animationName) {
		popUpAnimationHandler.OnAnimationEnd -= OnAnimationEnd;
		if (OnOkClick != null) {
			OnOkClick();
		}
	}
}
