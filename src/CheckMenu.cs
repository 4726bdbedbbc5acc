/*
 * A yes/no dialog: Show sets the message and the localised button texts and hooks both buttons,
 * and each click is forwarded to OnYesClick or OnNoClick for the caller to handle.
 */
using System;
using UnityEngine.UI;

public class CheckMenu : UIMenu
{
    public Text label;
    public PadButton yesButton;
    public PadButton noButton;

    public event Action OnYesClick;
    public event Action OnNoClick;

    public void Show(string message)
    {
        label.text = message;
        yesButton.SetText(LocalisationManager.Retrieve("yes").ToUpper());
        noButton.SetText(LocalisationManager.Retrieve("no").ToUpper());
        yesButton.onClick += HandleOnYesButtonClick;
        noButton.onClick += HandleOnNoButtonClick;

        // No starts selected, so a press without moving picks no.
        SetInitialSelectedUIElement(noButton.gameObject);
    }

    /// <summary>
    /// The buttons get the controller before the base menu does.
    /// </summary>
    public override void SetInputController(InputController inputController)
    {
        yesButton.SetInputController(inputController);
        noButton.SetInputController(inputController);
        base.SetInputController(inputController);
    }

    private void HandleOnYesButtonClick()
    {
        if (OnYesClick != null) OnYesClick();
    }

    private void HandleOnNoButtonClick()
    {
        if (OnNoClick != null) OnNoClick();
    }
}
