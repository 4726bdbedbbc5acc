/*
 * Maps each gamepad family, button and enabled state to a Sprite, and each gamepad family and
 * language to a TextMesh Pro sprite asset, using references assigned in the Inspector. Awake keeps
 * only the copy that matches the Singleton Instance, marks it to survive scene loads and calls
 * CreateSpriteDictionary. That method copies the hundred button sprite fields into ten
 * string-keyed dictionaries of ten entries each. RetrieveButtonSprite then picks a dictionary by
 * gamepad type, Switch controller mode and enabled flag, and indexes it with the button enum's
 * name. RetrieveSpriteAsset picks a sprite asset field directly, with no dictionary. Button
 * lookups depend on Awake having run, because the dictionaries stay null until
 * CreateSpriteDictionary builds them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Instance comes from the Singleton base class; Awake compares the found scene object against it
/// to decide which copy survives.
/// </summary>
public class GamePadIconDatabase : Singleton<GamePadIconDatabase>
{
	#region Fields

	// Dictionary maps
	private Dictionary<string, Sprite> xboxDictionary;
	private Dictionary<string, Sprite> xboxOneDictionary;
	private Dictionary<string, Sprite> playstationDictionary;
	private Dictionary<string, Sprite> switchDictionary;
	private Dictionary<string, Sprite> switchSingleJoyConDictionary;

    /// <summary>
    /// These are the disabled counterparts of the five maps above, paired by gamepad family. All
    /// ten stay null until CreateSpriteDictionary runs. After that, each holds exactly the keys
    /// Button1 to Button4, LB, RB, LT, RT, Start and Back.
    /// </summary>
    private Dictionary<string, Sprite> xboxDisabledDictionary;
    private Dictionary<string, Sprite> xboxOneDisabledDictionary;
    private Dictionary<string, Sprite> playstationDisabledDictionary;
    private Dictionary<string, Sprite> switchDisabledDictionary;
    private Dictionary<string, Sprite> switchSingleJoyConDisabledDictionary;

    // English TMPro SpriteAssets
    [Header("Sprite Assets - English")]
	public TMPro.TMP_SpriteAsset xboxSpriteAsset;
	/// <summary>
	/// RetrieveSpriteAsset returns one of these English assets whenever language is anything other
	/// than the exact string "Japanese", including null or a different casing.
	/// </summary>
	public TMPro.TMP_SpriteAsset xboxOneSpriteAsset;
	public TMPro.TMP_SpriteAsset playstationSpriteAsset;
	public TMPro.TMP_SpriteAsset switchSpriteAsset;
	public TMPro.TMP_SpriteAsset switchSingleJoyConSpriteAsset;

	// Japanese TMPro SpriteAssets
	[Header("Sprite Assets - Japanese")]
	public TMPro.TMP_SpriteAsset xboxSpriteJapaneseAsset;
	/// <summary>
	/// These are returned only when language equals "Japanese" exactly. The fallback branch for
	/// unlisted gamepad types never reaches them; it returns the English Xbox 360 asset instead.
	/// </summary>
	public TMPro.TMP_SpriteAsset xboxOneSpriteJapaneseAsset;
	public TMPro.TMP_SpriteAsset playstationSpriteJapaneseAsset;
	public TMPro.TMP_SpriteAsset switchSpriteJapaneseAsset;
	public TMPro.TMP_SpriteAsset switchSingleJoyConSpriteJapaneseAsset;

	// Xbox 360
	[Header("XBox 360")]
	public Sprite xbAction1Button;
	/// <summary>
	/// These ten fields become the values of xboxDictionary. That map also serves any gamepad type
	/// that RetrieveButtonSprite does not list.
	/// </summary>
	public Sprite xbAction2Button;
	public Sprite xbAction3Button;
	public Sprite xbAction4Button;
	public Sprite xbLBButton;
	public Sprite xbRBButton;
	public Sprite xbLTButton;
	public Sprite xbRTButton;
	public Sprite xbStartButton;
	public Sprite xbBackButton;

    /// <summary>
    /// Each disabled sprite is copied into xboxDisabledDictionary once, in CreateSpriteDictionary.
    /// Reassigning one of these fields afterwards does not change what lookups return until the
    /// dictionaries are rebuilt.
    /// </summary>
    [Header("XBox 360 - Disabled")]
    public Sprite xbDisabledAction1Button;
    public Sprite xbDisabledAction2Button;
    public Sprite xbDisabledAction3Button;
    public Sprite xbDisabledAction4Button;
    public Sprite xbDisabledLBButton;
    public Sprite xbDisabledRBButton;
    public Sprite xbDisabledLTButton;
    public Sprite xbDisabledRTButton;
    public Sprite xbDisabledStartButton;
    public Sprite xbDisabledBackButton;

    // Xbox One
    [Header("XBox One")]
	public Sprite xbOneAction1Button;
	public Sprite xbOneAction2Button;
	public Sprite xbOneAction3Button;
	public Sprite xbOneAction4Button;
	public Sprite xbOneLBButton;
	public Sprite xbOneRBButton;
	public Sprite xbOneLTButton;
	public Sprite xbOneRTButton;
	public Sprite xbOneStartButton;
	public Sprite xbOneBackButton;

    /// <summary>
    /// These fill xboxOneDisabledDictionary, which is read only for GamepadType.XboxOne with
    /// isEnabled false. An unassigned field is stored as null, and that lookup returns null.
    /// </summary>
    [Header("XBox One - Disabled")]
    public Sprite xbOneDisabledAction1Button;
    public Sprite xbOneDisabledAction2Button;
    public Sprite xbOneDisabledAction3Button;
    public Sprite xbOneDisabledAction4Button;
    public Sprite xbOneDisabledLBButton;
    public Sprite xbOneDisabledRBButton;
    public Sprite xbOneDisabledLTButton;
    public Sprite xbOneDisabledRTButton;
    public Sprite xbOneDisabledStartButton;
    public Sprite xbOneDisabledBackButton;

    // Playstation
    [Header("PlayStation")]
	public Sprite psAction1Button;
	public Sprite psAction2Button;
	public Sprite psAction3Button;
	public Sprite psAction4Button;
	public Sprite psLBButton;
	public Sprite psRBButton;
	public Sprite psLTButton;
	public Sprite psRTButton;
	public Sprite psStartButton;
	public Sprite psBackButton;

    /// <summary>
    /// These fill playstationDisabledDictionary, one per ButtonName key. They are used only when
    /// RetrieveButtonSprite gets GamepadType.Playstation and isEnabled is false.
    /// </summary>
    [Header("PlayStation - Disabled")]
    public Sprite psDisabledAction1Button;
    public Sprite psDisabledAction2Button;
    public Sprite psDisabledAction3Button;
    public Sprite psDisabledAction4Button;
    public Sprite psDisabledLBButton;
    public Sprite psDisabledRBButton;
    public Sprite psDisabledLTButton;
    public Sprite psDisabledRTButton;
    public Sprite psDisabledStartButton;
    public Sprite psDisabledBackButton;

    // Switch
    [Header("Switch")]
	public Sprite switchAction1Button;
	public Sprite switchAction2Button;
	public Sprite switchAction3Button;
	public Sprite switchAction4Button;
	public Sprite switchLBButton;
	public Sprite switchRBButton;
	public Sprite switchLTButton;
	public Sprite switchRTButton;
	public Sprite switchStartButton;
	public Sprite switchBackButton;

    /// <summary>
    /// These are the disabled sprites for the paired Switch controller mode. They are read only
    /// when switchControllerMode is SwitchControllers.
    /// </summary>
    [Header("Switch - Disabled")]
    public Sprite switchDisabledAction1Button;
    public Sprite switchDisabledAction2Button;
    public Sprite switchDisabledAction3Button;
    public Sprite switchDisabledAction4Button;
    public Sprite switchDisabledLBButton;
    public Sprite switchDisabledRBButton;
    public Sprite switchDisabledLTButton;
    public Sprite switchDisabledRTButton;
    public Sprite switchDisabledStartButton;
    public Sprite switchDisabledBackButton;

    // Switch Single Joy Con
    [Header("Switch Single JoyCon")]
	public Sprite switchSingleJoyConAction1Button;
	public Sprite switchSingleJoyConAction2Button;
	public Sprite switchSingleJoyConAction3Button;
	public Sprite switchSingleJoyConAction4Button;
	public Sprite switchSingleJoyConLBButton;
	public Sprite switchSingleJoyConRBButton;
	public Sprite switchSingleJoyConLTButton;
	public Sprite switchSingleJoyConRTButton;
	public Sprite switchSingleJoyConStartButton;
	public Sprite switchSingleJoyConBackButton;

    /// <summary>
    /// These are the disabled sprites for every Switch controller mode other than
    /// SwitchControllers, because RetrieveButtonSprite sends all other modes to the single Joy-Con
    /// maps.
    /// </summary>
    [Header("Switch Single JoyCon - Disabled")]
    public Sprite switchSingleJoyConDisabledAction1Button;
    public Sprite switchSingleJoyConDisabledAction2Button;
    public Sprite switchSingleJoyConDisabledAction3Button;
    public Sprite switchSingleJoyConDisabledAction4Button;
    public Sprite switchSingleJoyConDisabledLBButton;
    public Sprite switchSingleJoyConDisabledRBButton;
    public Sprite switchSingleJoyConDisabledLTButton;
    public Sprite switchSingleJoyConDisabledRTButton;
    public Sprite switchSingleJoyConDisabledStartButton;
    public Sprite switchSingleJoyConDisabledBackButton;

    #endregion Fields

    #region Methods

    /// <summary>
    /// On awake grab the object of GamePadIconDatabase in the scene.
    /// </summary>
    void Awake()
    {
        // FindObjectOfType returns the first active GamePadIconDatabase that Unity finds. When
        // several exist, for example after loading a scene that holds another copy, that may not
        // be this component.
        GamePadIconDatabase obj = FindObjectOfType(typeof(GamePadIconDatabase)) as GamePadIconDatabase;
        
        // A copy whose found object differs from Instance removes its whole GameObject, together
        // with any other components on it. Its dictionaries are never built. Destroy takes effect
        // at the end of the frame, so the component still exists for the rest of the current
        // update.
        if (obj != Instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // DontDestroyOnLoad on a component marks its GameObject to survive scene loads. Unity
            // applies this only to root GameObjects, so this object must not be parented under
            // another.
            DontDestroyOnLoad(this);
            // The dictionaries are built only on the surviving copy, once per Awake. A
            // RetrieveButtonSprite call made before this point indexes a null dictionary.
            CreateSpriteDictionary();
        }
    }

    /// <summary>
    /// Retrieve button sprite.
    /// </summary>
    /// <returns>The button sprite.</returns>
    /// <param name="gamepadType">Gamepad type.</param>
    /// <param name="switchControllerMode">Switch controller mode.</param>
    /// <param name="buttonName">Button name.</param>
    public Sprite RetrieveButtonSprite(GamepadType gamepadType, SwitchControllerMode switchControllerMode, InputController.ButtonName buttonName)
    {
        // This is shorthand for the enabled sprite. isEnabled is fixed to true, so callers that
        // have no disabled state always get the normal icons.
        return RetrieveButtonSprite(gamepadType, switchControllerMode, buttonName, true);
    }

    /// <summary>
    /// Retrieve button sprite.
    /// </summary>
    /// <returns>The button sprite.</returns>
    /// <param name="gamepadType">Gamepad type.</param>
    /// <param name="switchControllerMode">Switch controller mode.</param>
    /// <param name="buttonName">Button name.</param>
    /// <param name="isEnabled">Determines whether the specific sprite shoud be disabled or enabled.</param>
    public Sprite RetrieveButtonSprite(GamepadType gamepadType, SwitchControllerMode switchControllerMode, InputController.ButtonName buttonName, bool isEnabled)
    {
        // The gamepad type selects the family, the Switch controller mode splits Switch into two
        // families, and isEnabled picks the normal or disabled map. The key is the enum member's
        // name; for example, ButtonName.RT becomes "RT". A button whose name was not added in
        // CreateSpriteDictionary throws KeyNotFoundException rather than returning null. An
        // unassigned sprite field is returned as null.
        if(gamepadType == GamepadType.Xbox)
        {
            if(isEnabled)
            {
                return xboxDictionary[buttonName.ToString()];
            }
            else
            {
                return xboxDisabledDictionary[buttonName.ToString()];
            }
        }
        else if(gamepadType == GamepadType.XboxOne)
        {
            if (isEnabled)
            {
                return xboxOneDictionary[buttonName.ToString()];
            }
            else
            {
                return xboxOneDisabledDictionary[buttonName.ToString()];
            }
        }
        else if (gamepadType == GamepadType.Playstation)
        {
            if (isEnabled)
            {
                return playstationDictionary[buttonName.ToString()];
            }
            else
            {
                return playstationDisabledDictionary[buttonName.ToString()];
            }
        }
        else if (gamepadType == GamepadType.Switch)
        {
            // Only SwitchControllers selects the paired-controller maps, and every other mode
            // value falls to the single Joy-Con maps. For example, (Switch, any other mode, Start,
            // false) returns switchSingleJoyConDisabledDictionary["Start"], which is
            // switchSingleJoyConDisabledStartButton. switchControllerMode is ignored for
            // non-Switch types.
            if (switchControllerMode == SwitchControllerMode.SwitchControllers)
            {
                if (isEnabled)
                {
                    return switchDictionary[buttonName.ToString()];
                }
                else
                {
                    return switchDisabledDictionary[buttonName.ToString()];
                }
            }
            else // Single joy con
            {
                if (isEnabled)
                {
                    return switchSingleJoyConDictionary[buttonName.ToString()];
                }
                else
                {
                    return switchSingleJoyConDisabledDictionary[buttonName.ToString()];
                }
            }
        }
        else
        {
            // Any gamepad type not matched above falls back to the Xbox 360 maps, and isEnabled is
            // still honoured.
            if (isEnabled)
            {
                return xboxDictionary[buttonName.ToString()];
            }
            else
            {
                return xboxDisabledDictionary[buttonName.ToString()];
            }
        }
    }

    /// <summary>
    /// Retrieve the corresponding TMPro sprite asset.
    /// </summary>
    /// <returns>The sprite asset.</returns>
    /// <param name="gamepadType">Gamepad type.</param>
    /// <param name="switchControllerMode">Switch controller mode.</param>
    public TMPro.TMP_SpriteAsset RetrieveSpriteAsset(GamepadType gamepadType, SwitchControllerMode switchControllerMode, string language)
    {
        // This follows the same branching as RetrieveButtonSprite, with language in place of
        // isEnabled and fields returned directly. The string comparison is ordinal and
        // case-sensitive, so "japanese" gets the English asset.
        if (gamepadType == GamepadType.Xbox)
        {
            if(language == "Japanese")
            {
                return xboxSpriteJapaneseAsset;
            }
            else
            {
                return xboxSpriteAsset;
            }
        }
        else if (gamepadType == GamepadType.XboxOne)
        {
            if (language == "Japanese")
            {
                return xboxOneSpriteJapaneseAsset;
            }
            else
            {
                return xboxOneSpriteAsset;
            }
        }
        else if (gamepadType == GamepadType.Playstation)
        {
            if (language == "Japanese")
            {
                return playstationSpriteJapaneseAsset;
            }
            else
            {
                return playstationSpriteAsset;
            }
        }
        else if (gamepadType == GamepadType.Switch)
        {
            // As with button sprites, every mode other than SwitchControllers is treated as single
            // Joy-Con.
            if (switchControllerMode == SwitchControllerMode.SwitchControllers)
            {
                if (language == "Japanese")
                {
                    return switchSpriteJapaneseAsset;
                }
                else
                {
                    return switchSpriteAsset;
                }
            }
            else // Single joy con
            {
                if (language == "Japanese")
                {
                    return switchSingleJoyConSpriteJapaneseAsset;
                }
                else
                {
                    return switchSingleJoyConSpriteAsset;
                }
            }
        }
        else
        {
            // Unmatched gamepad types get the English Xbox 360 asset regardless of language.
            return xboxSpriteAsset;
        }
    }

    /// <summary>
    /// Creates the sprite dictionary to make it easier to get the correct
    /// sprite data.
    /// </summary>
    private void CreateSpriteDictionary()
    {
		// Each call replaces all ten maps with new empty ones before filling them, so Add never
		// meets an existing key and cannot throw ArgumentException for a duplicate. Calling this
		// again rebuilds the maps from the current field values.
		xboxDictionary = new Dictionary<string, Sprite>();
		xboxOneDictionary = new Dictionary<string, Sprite>();
		playstationDictionary = new Dictionary<string, Sprite>();
		switchDictionary = new Dictionary<string, Sprite>();
		switchSingleJoyConDictionary = new Dictionary<string, Sprite>();

        xboxDisabledDictionary = new Dictionary<string, Sprite>();
        xboxOneDisabledDictionary = new Dictionary<string, Sprite>();
        playstationDisabledDictionary = new Dictionary<string, Sprite>();
        switchDisabledDictionary = new Dictionary<string, Sprite>();
        switchSingleJoyConDisabledDictionary = new Dictionary<string, Sprite>();

        // Xbox
        xboxDictionary.Add(InputController.ButtonName.Button1.ToString(), xbAction1Button);
		// Keys are enum member names, so RetrieveButtonSprite finds a button only when it passes
		// the same member. The Sprite reference is stored at this moment, so reassigning
		// xbAction2Button or its siblings later does not change this map.
		xboxDictionary.Add(InputController.ButtonName.Button2.ToString(), xbAction2Button);
		xboxDictionary.Add(InputController.ButtonName.Button3.ToString(), xbAction3Button);
		xboxDictionary.Add(InputController.ButtonName.Button4.ToString(), xbAction4Button);
		xboxDictionary.Add(InputController.ButtonName.LB.ToString(), xbLBButton);
		xboxDictionary.Add(InputController.ButtonName.RB.ToString(), xbRBButton);
		xboxDictionary.Add(InputController.ButtonName.LT.ToString(), xbLTButton);
		xboxDictionary.Add(InputController.ButtonName.RT.ToString(), xbRTButton);
		xboxDictionary.Add(InputController.ButtonName.Start.ToString(), xbStartButton);
		xboxDictionary.Add(InputController.ButtonName.Back.ToString(), xbBackButton);

        // These use the same ten keys as the map above, so every enabled Xbox 360 button has a
        // disabled counterpart. A null field here makes the matching disabled lookup return null.
        xboxDisabledDictionary.Add(InputController.ButtonName.Button1.ToString(), xbDisabledAction1Button);
        xboxDisabledDictionary.Add(InputController.ButtonName.Button2.ToString(), xbDisabledAction2Button);
        xboxDisabledDictionary.Add(InputController.ButtonName.Button3.ToString(), xbDisabledAction3Button);
        xboxDisabledDictionary.Add(InputController.ButtonName.Button4.ToString(), xbDisabledAction4Button);
        xboxDisabledDictionary.Add(InputController.ButtonName.LB.ToString(), xbDisabledLBButton);
        xboxDisabledDictionary.Add(InputController.ButtonName.RB.ToString(), xbDisabledRBButton);
        xboxDisabledDictionary.Add(InputController.ButtonName.LT.ToString(), xbDisabledLTButton);
        xboxDisabledDictionary.Add(InputController.ButtonName.RT.ToString(), xbDisabledRTButton);
        xboxDisabledDictionary.Add(InputController.ButtonName.Start.ToString(), xbDisabledStartButton);
        xboxDisabledDictionary.Add(InputController.ButtonName.Back.ToString(), xbDisabledBackButton);

        // Xbox One
        xboxOneDictionary.Add(InputController.ButtonName.Button1.ToString(), xbOneAction1Button);
		// The Xbox One map is filled with the same ten keys, in the same order as the Xbox 360
		// map.
		xboxOneDictionary.Add(InputController.ButtonName.Button2.ToString(), xbOneAction2Button);
		xboxOneDictionary.Add(InputController.ButtonName.Button3.ToString(), xbOneAction3Button);
		xboxOneDictionary.Add(InputController.ButtonName.Button4.ToString(), xbOneAction4Button);
		xboxOneDictionary.Add(InputController.ButtonName.LB.ToString(), xbOneLBButton);
		xboxOneDictionary.Add(InputController.ButtonName.RB.ToString(), xbOneRBButton);
		xboxOneDictionary.Add(InputController.ButtonName.LT.ToString(), xbOneLTButton);
		xboxOneDictionary.Add(InputController.ButtonName.RT.ToString(), xbOneRTButton);
		xboxOneDictionary.Add(InputController.ButtonName.Start.ToString(), xbOneStartButton);
		xboxOneDictionary.Add(InputController.ButtonName.Back.ToString(), xbOneBackButton);

        // The disabled Xbox One entries mirror the enabled ones key for key.
        xboxOneDisabledDictionary.Add(InputController.ButtonName.Button1.ToString(), xbOneDisabledAction1Button);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.Button2.ToString(), xbOneDisabledAction2Button);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.Button3.ToString(), xbOneDisabledAction3Button);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.Button4.ToString(), xbOneDisabledAction4Button);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.LB.ToString(), xbOneDisabledLBButton);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.RB.ToString(), xbOneDisabledRBButton);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.LT.ToString(), xbOneDisabledLTButton);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.RT.ToString(), xbOneDisabledRTButton);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.Start.ToString(), xbOneDisabledStartButton);
        xboxOneDisabledDictionary.Add(InputController.ButtonName.Back.ToString(), xbOneDisabledBackButton);

        // Playstation
        playstationDictionary.Add(InputController.ButtonName.Button1.ToString(), psAction1Button);
		// PlayStation sprites go under the same generic keys, so a caller asking for Button1 gets
		// the PlayStation face button assigned to psAction1Button.
		playstationDictionary.Add(InputController.ButtonName.Button2.ToString(), psAction2Button);
		playstationDictionary.Add(InputController.ButtonName.Button3.ToString(), psAction3Button);
		playstationDictionary.Add(InputController.ButtonName.Button4.ToString(), psAction4Button);
		playstationDictionary.Add(InputController.ButtonName.LB.ToString(), psLBButton);
		playstationDictionary.Add(InputController.ButtonName.RB.ToString(), psRBButton);
		playstationDictionary.Add(InputController.ButtonName.LT.ToString(), psLTButton);
		playstationDictionary.Add(InputController.ButtonName.RT.ToString(), psRTButton);
		playstationDictionary.Add(InputController.ButtonName.Start.ToString(), psStartButton);
		playstationDictionary.Add(InputController.ButtonName.Back.ToString(), psBackButton);

        // The disabled PlayStation entries use the same ten keys, which keeps enabled and disabled
        // lookups symmetric.
        playstationDisabledDictionary.Add(InputController.ButtonName.Button1.ToString(), psDisabledAction1Button);
        playstationDisabledDictionary.Add(InputController.ButtonName.Button2.ToString(), psDisabledAction2Button);
        playstationDisabledDictionary.Add(InputController.ButtonName.Button3.ToString(), psDisabledAction3Button);
        playstationDisabledDictionary.Add(InputController.ButtonName.Button4.ToString(), psDisabledAction4Button);
        playstationDisabledDictionary.Add(InputController.ButtonName.LB.ToString(), psDisabledLBButton);
        playstationDisabledDictionary.Add(InputController.ButtonName.RB.ToString(), psDisabledRBButton);
        playstationDisabledDictionary.Add(InputController.ButtonName.LT.ToString(), psDisabledLTButton);
        playstationDisabledDictionary.Add(InputController.ButtonName.RT.ToString(), psDisabledRTButton);
        playstationDisabledDictionary.Add(InputController.ButtonName.Start.ToString(), psDisabledStartButton);
        playstationDisabledDictionary.Add(InputController.ButtonName.Back.ToString(), psDisabledBackButton);

        // Switch (pro controller)
        switchDictionary.Add(InputController.ButtonName.Button1.ToString(), switchAction1Button);
		// These sprites fill the paired-controller Switch map, reached only through
		// SwitchControllers mode.
		switchDictionary.Add(InputController.ButtonName.Button2.ToString(), switchAction2Button);
		switchDictionary.Add(InputController.ButtonName.Button3.ToString(), switchAction3Button);
		switchDictionary.Add(InputController.ButtonName.Button4.ToString(), switchAction4Button);
		switchDictionary.Add(InputController.ButtonName.LB.ToString(), switchLBButton);
		switchDictionary.Add(InputController.ButtonName.RB.ToString(), switchRBButton);
		switchDictionary.Add(InputController.ButtonName.LT.ToString(), switchLTButton);
		switchDictionary.Add(InputController.ButtonName.RT.ToString(), switchRTButton);
		switchDictionary.Add(InputController.ButtonName.Start.ToString(), switchStartButton);
		switchDictionary.Add(InputController.ButtonName.Back.ToString(), switchBackButton);

        // These are the disabled entries for the paired-controller Switch map.
        switchDisabledDictionary.Add(InputController.ButtonName.Button1.ToString(), switchDisabledAction1Button);
        switchDisabledDictionary.Add(InputController.ButtonName.Button2.ToString(), switchDisabledAction2Button);
        switchDisabledDictionary.Add(InputController.ButtonName.Button3.ToString(), switchDisabledAction3Button);
        switchDisabledDictionary.Add(InputController.ButtonName.Button4.ToString(), switchDisabledAction4Button);
        switchDisabledDictionary.Add(InputController.ButtonName.LB.ToString(), switchDisabledLBButton);
        switchDisabledDictionary.Add(InputController.ButtonName.RB.ToString(), switchDisabledRBButton);
        switchDisabledDictionary.Add(InputController.ButtonName.LT.ToString(), switchDisabledLTButton);
        switchDisabledDictionary.Add(InputController.ButtonName.RT.ToString(), switchDisabledRTButton);
        switchDisabledDictionary.Add(InputController.ButtonName.Start.ToString(), switchDisabledStartButton);
        switchDisabledDictionary.Add(InputController.ButtonName.Back.ToString(), switchDisabledBackButton);

        // Switch (single joy con)
        switchSingleJoyConDictionary.Add(InputController.ButtonName.Button1.ToString(), switchSingleJoyConAction1Button);
		// These sprites fill the single Joy-Con map, used by Switch with any mode other than
		// SwitchControllers.
		switchSingleJoyConDictionary.Add(InputController.ButtonName.Button2.ToString(), switchSingleJoyConAction2Button);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.Button3.ToString(), switchSingleJoyConAction3Button);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.Button4.ToString(), switchSingleJoyConAction4Button);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.LB.ToString(), switchSingleJoyConLBButton);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.RB.ToString(), switchSingleJoyConRBButton);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.LT.ToString(), switchSingleJoyConLTButton);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.RT.ToString(), switchSingleJoyConRTButton);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.Start.ToString(), switchSingleJoyConStartButton);
		switchSingleJoyConDictionary.Add(InputController.ButtonName.Back.ToString(), switchSingleJoyConBackButton);

        // These disabled single Joy-Con entries complete the tenth map, so all ten maps end with
        // the same ten keys.
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.Button1.ToString(), switchSingleJoyConDisabledAction1Button);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.Button2.ToString(), switchSingleJoyConDisabledAction2Button);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.Button3.ToString(), switchSingleJoyConDisabledAction3Button);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.Button4.ToString(), switchSingleJoyConDisabledAction4Button);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.LB.ToString(), switchSingleJoyConDisabledLBButton);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.RB.ToString(), switchSingleJoyConDisabledRBButton);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.LT.ToString(), switchSingleJoyConDisabledLTButton);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.RT.ToString(), switchSingleJoyConDisabledRTButton);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.Start.ToString(), switchSingleJoyConDisabledStartButton);
        switchSingleJoyConDisabledDictionary.Add(InputController.ButtonName.Back.ToString(), switchSingleJoyConDisabledBackButton);
    }

    #endregion Methods
}
