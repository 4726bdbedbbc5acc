/*
 * A persistent singleton that tracks which input device is in use and which gamepad family is
 * connected. Awake creates controllers for players 0 and 1 and makes player 0 current. Each frame,
 * Update first refreshes the gamepad type from the first joystick's name. It then switches to
 * gamepad mode on any button or arrow press when a joystick is present, or to keyboard mode on a
 * mouse click or movement. Change events fire only when a value actually changes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GUIManager : Singleton<GUIManager>
{
    public event Action<InputMode> OnInputModeChange;
    public event Action<GamepadType, SwitchControllerMode> OnGamepadTypeChange;

    public InputMode currentInputMode { get; private set; }
    public GamepadType currentGamepadType { get; private set; }
    public SwitchControllerMode CurrentSwitchControllerMode { get; private set; }

    public InputController[] inputControllerArray { get; private set; }
    public InputController inputController { get; private set; }

    private Vector3 lastMousePosition;

    private void Awake()
    {
        // DontDestroyOnLoad keeps this object and its input state across scene loads.
        DontDestroyOnLoad(this);
        inputControllerArray = new InputController[] { new InputController(0), new InputController(1) };
        inputController = inputControllerArray[0];
        lastMousePosition = Input.mousePosition;
    }

    private void Update()
    {
        UpdateGamepadType();

        // Gamepad input is checked first, so a frame with both a button press and mouse movement
        // ends in gamepad mode.
        if (NumGamepads > 0 && IsAnyGamepadButtonDown())
        {
            SetInputMode(InputMode.Gamepad);
        }
        else if (Input.GetMouseButtonDown(0) || Input.mousePosition != lastMousePosition)
        {
            SetInputMode(InputMode.Keyboard);
        }
        // Stored every frame, so only movement since the previous frame counts.
        lastMousePosition = Input.mousePosition;
    }

    public bool IsCurrentInputModeGamePad
    {
        get { return currentInputMode == InputMode.Gamepad; }
    }

    public bool InSingleJoyConMode
    {
        get { return currentGamepadType == GamepadType.Switch && CurrentSwitchControllerMode == SwitchControllerMode.SingleJoyCon; }
    }

    public int NumGamepads
    {
        get { return Input.GetJoystickNames().Length; }
    }

    public void SetInputController(InputController inputController)
    {
        this.inputController = inputController;
    }

    public bool ShowControllerApplet(int minGamepads)
    {
        // Only compares the count; for example, with one pad connected and minGamepads of 2 it
        // returns false.
        return NumGamepads >= minGamepads;
    }

    public bool IsMouseOnGUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    private void SetInputMode(InputMode inputMode)
    {
        if (currentInputMode == inputMode) return;
        currentInputMode = inputMode;
        if (OnInputModeChange != null) OnInputModeChange(inputMode);
    }

    private bool IsAnyGamepadButtonDown()
    {
        foreach (InputController controller in inputControllerArray)
        {
            // Checks every ButtonName on both controllers, not just the current one.
            foreach (InputController.ButtonName buttonName in Enum.GetValues(typeof(InputController.ButtonName)))
            {
                if (controller.GetButtonDown(buttonName)) return true;
            }
        }
        // Arrow keys are read through the current controller and are keyboard keys, so pressing an
        // arrow while a joystick is attached also selects gamepad mode.
        return inputController.GetIsUp() || inputController.GetIsDown() || inputController.GetIsLeft() || inputController.GetIsRight();
    }

    private void UpdateGamepadType()
    {
        // Only the first joystick's name decides the type; with none connected, the empty name
        // falls through to Xbox.
        string gamepadName = NumGamepads > 0 ? Input.GetJoystickNames()[0] : string.Empty;
        GamepadType gamepadType = GamepadType.Xbox;
        // "Xbox One" is tested first, and any name containing "PS" counts as Playstation.
        if (gamepadName.Contains("Xbox One")) gamepadType = GamepadType.XboxOne;
        else if (gamepadName.Contains("Wireless Controller") || gamepadName.Contains("PS")) gamepadType = GamepadType.Playstation;
        else if (gamepadName.Contains("Joy-Con") || gamepadName.Contains("Pro Controller")) gamepadType = GamepadType.Switch;
        // Only a name containing "Joy-Con (" gives SingleJoyCon; every other name, including
        // non-Switch pads, gives SwitchControllers.
        SwitchControllerMode switchControllerMode = gamepadName.Contains("Joy-Con (") ? SwitchControllerMode.SingleJoyCon : SwitchControllerMode.SwitchControllers;

        if (gamepadType == currentGamepadType && switchControllerMode == CurrentSwitchControllerMode) return;
        currentGamepadType = gamepadType;
        CurrentSwitchControllerMode = switchControllerMode;
        if (OnGamepadTypeChange != null) OnGamepadTypeChange(gamepadType, switchControllerMode);
    }
}
