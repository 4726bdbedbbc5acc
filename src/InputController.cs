/*
 * Per-player input reader. Buttons map to joystick key codes built from the player number, axes
 * map to input axes named the same way, and directions map to the keyboard arrow keys. The input
 * mode is read from GUIManager.
 */
using System;
using UnityEngine;

public class InputController
{
    public enum ButtonName
    {
        Button1,
        Button2,
        Button3,
        Button4,
        LB,
        RB,
        LT,
        RT,
        RStick,
        Start,
        Back
    }

    public enum AxisName
    {
        LHorizontal,
        LVertical,
        RHorizontal,
        RVertical
    }

    public int playerId { get; private set; }

    /// <summary>
    /// playerId is zero-based and names use playerId + 1, so player 0 reads the Joystick1 keys and
    /// axes.
    /// </summary>
    public InputController(int playerId)
    {
        this.playerId = playerId;
    }

    public InputMode inputMode
    {
        get { return GUIManager.Instance.currentInputMode; }
    }

    public bool GetButtonDown(ButtonName buttonName)
    {
        return Input.GetKeyDown(RetrieveKeyCode(buttonName));
    }

    public float GetAxis(AxisName axisName)
    {
        // For example, player 1 with LVertical reads the axis "Joystick2LVertical", which must
        // exist in the input settings or Unity throws.
        return Input.GetAxis("Joystick" + (playerId + 1) + axisName);
    }

    /// <summary>
    /// The arrow keys ignore playerId, so every controller reports the same presses.
    /// </summary>
    public bool GetIsRight()
    {
        return Input.GetKeyDown(KeyCode.RightArrow);
    }

    public bool GetIsLeft()
    {
        return Input.GetKeyDown(KeyCode.LeftArrow);
    }

    public bool GetIsUp()
    {
        return Input.GetKeyDown(KeyCode.UpArrow);
    }

    public bool GetIsDown()
    {
        return Input.GetKeyDown(KeyCode.DownArrow);
    }

    private KeyCode RetrieveKeyCode(ButtonName buttonName)
    {
        // The enum value is the button number; player 0's Button3 (value 2) parses to
        // KeyCode.Joystick1Button2, LB is 4 and Back is 10.
        return (KeyCode)Enum.Parse(typeof(KeyCode), "Joystick" + (playerId + 1) + "Button" + (int)buttonName);
    }
}
