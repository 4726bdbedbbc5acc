/*
 * A UI button that also fires its click when a mapped controller button goes down, polled every
 * frame.
 */
using UnityEngine;

public class PadButton : UIButton
{
    public InputController.ButtonName buttonName;

    private InputController inputController;

    public void SetInputController(InputController inputController)
    {
        this.inputController = inputController;
    }

    protected virtual void Update()
    {
        // Falls back to the GUI manager's shared controller when none was set.
        InputController controller = inputController ?? GUIManager.Instance.inputController;
        if (controller.GetButtonDown(buttonName))
        {
            onButtonClick();
        }
    }
}
