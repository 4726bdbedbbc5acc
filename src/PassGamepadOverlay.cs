using System;
using UnityEngine;
using UnityEngine.UI;

public class PassGamepadOverlay : UIMenu {
    public Text title;
    public GameObject gamepadImage;
    public GameObject keyboardImage;
    public PadButton continueButton;

    private Action onCompleteAction;

    public void Init(string text, bool isGamepad, Action onCompleteAction) {
        this.onCompleteAction = onCompleteAction;
        title.text = text;
        gamepadImage.SetActive(isGamepad);
        keyboardImage.SetActive(!isGamepad);

        continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());
        continueButton.onClick += HandleOnContinueButtonClick;
        SetInitialSelectedUIElement(continueButton.gameObject);
    }

    private void HandleOnContinueButtonClick() {
        continueButton.onClick -= HandleOnContinueButtonClick;
        if (onCompleteAction != null)
            onCompleteAction();

        Destroy(gameObject);
    }
}
