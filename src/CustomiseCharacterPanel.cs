/*
 * Drives the character editing panel: name fields that open an on-screen keyboard, skin color,
 * hair and face option boxes, a hair color picker and a randomize button. Init fills the fields
 * from a PlayerConfig and shows either the goalkeeper or the outfield preview. Every option change
 * is forwarded to both previews, and the Current* properties read hair and skin colors back from
 * the visible preview's sprites. Opening the keyboard raises OnShowKeyboard(true) so the owner can
 * disable itself. Closing it writes the text into the field and raises OnShowKeyboard(false).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomiseCharacterPanel : MonoBehaviour
{
    public Action<bool> OnShowKeyboard;

    public MenuPlayer menuPlayer;
    public MenuGK menuGK;

    public Text firstNameTitle, lastNameTitle;
    public UIButton firstNameInput, lastNameInput;
    public CreateTeamMenu_SkinColor skinColor;
    public CreateTeamMenu_OptionBox hairType, faceType;
    public RGBMenuBox hairColor;
    public UIButton randomizeButton;

    UIButton currentInput;
    KeyboardMenu keyboardMenu;

    PlayerConfig playerConfig;
    List<Selectable> selectableList;

    public void Init(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        this.playerConfig = playerConfig;

        firstNameTitle.text = LocalisationManager.Retrieve("firstName").ToUpper();
        lastNameTitle.text = LocalisationManager.Retrieve("lastName").ToUpper();

        firstNameInput.SetText(playerConfig.FirstName.ToUpper());
        lastNameInput.SetText(playerConfig.LastName.ToUpper());

        firstNameInput.onClick += HandleOnFirstNameInputClick;
        lastNameInput.onClick += HandleOnLastNameInputClick;


        // Only the preview matching the position is shown and initialised, though the change
        // handlers later update both.
        if (playerConfig.position == "GK")
        {
            menuGK.gameObject.SetActive(true);
            menuPlayer.gameObject.SetActive(false);
            menuGK.Init(teamConfig, playerConfig);
        }
        else
        {
            menuGK.gameObject.SetActive(false);
            menuPlayer.gameObject.SetActive(true);
            menuPlayer.Init(teamConfig, playerConfig);
        }


        hairColor.Init(LocalisationManager.Retrieve("hairColor").ToUpper(), playerConfig.hairColor);
        skinColor.Init(playerConfig.skinColor);
        // The skin handler is attached after Init, so the starting color match does not reach the
        // previews through it.
        skinColor.OnSkinColorChanged += HandleOnSkinColorChanged;
        hairColor.rgbBox.onColorChanged += HandleOnHairColorChanged;

        hairType.Init(HairId.HairIdList, LocalisationManager.Retrieve("hair"));
        hairType.onOptionChanged += HandleOnHairTypeChanged;

        faceType.Init(FaceId.FaceIdList, LocalisationManager.Retrieve("face"));
        faceType.onOptionChanged += HandleOnFaceTypeChanged;

        // Called after the handlers are attached, so a matching id updates both previews. An id
        // missing from the list leaves the box where it is and fires nothing.
        hairType.SetId(playerConfig.hairId);
        faceType.SetId(playerConfig.faceId);

        randomizeButton.SetText(LocalisationManager.Retrieve("randomize").ToUpper());
        randomizeButton.onClick += HandleOnRandomizeButtonClick;

        selectableList = new List<Selectable>();

        // Collects children with explicit navigation once. GetComponentsInChildren without
        // arguments skips inactive objects, so only controls active at this point are included.
        var objList = GetComponentsInChildren<Selectable>();
        foreach (var obj in objList)
        {
            if (obj.navigation.mode == Navigation.Mode.Explicit)
            {
                selectableList.Add(obj);
            }
        }
    }

    public void SetMenuEnabled(bool isEnabled)
    {
        firstNameInput.SetActive(isEnabled);
        lastNameInput.SetActive(isEnabled);
        randomizeButton.SetActive(isEnabled);

        for (int i = 0; i < selectableList.Count; i++)
        {
            Navigation nav;
            nav = selectableList[i].navigation;
            // Mode None blocks navigation between these controls while the keyboard is up. The
            // navigation struct is copied, changed and assigned back because it is a value type.
            nav.mode = isEnabled ? Navigation.Mode.Explicit : Navigation.Mode.None;
            selectableList[i].navigation = nav;
        }
    }

    public bool IsDataValid()
    {
        // Trimming makes a whitespace-only name invalid, although the stored names are read
        // untrimmed.
        bool firstNameValid = !string.IsNullOrEmpty(firstNameInput.Text.Trim());
        bool lastNameValid = !string.IsNullOrEmpty(lastNameInput.Text.Trim());

        return firstNameValid && lastNameValid;
    }

    void ShowKeyboardMenu()
    {
        keyboardMenu = Instantiate(Singleton<UIMenuDatabase>.Instance.keyboardMenuPrefab).GetComponent<KeyboardMenu>();

        bool japanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";
        // Name length limit: four characters for Japanese, ten otherwise.
        int maxCharacters = japanese ? 4 : 10;

        // currentInput must already be set by a name-field click; the keyboard starts from its
        // trimmed text.
        keyboardMenu.Init(currentInput.ButtonText.text.Trim(), maxCharacters);
        keyboardMenu.OnEnd += HandleOnKeyboardMenuEnd;

        if (OnShowKeyboard != null)
        {
            OnShowKeyboard(true);
        }
    }

    void HandleOnKeyboardMenuEnd(string text)
    {
        keyboardMenu.OnEnd -= HandleOnKeyboardMenuEnd;
        Destroy(keyboardMenu.gameObject);
        // currentInput still points at the field that opened the keyboard, so the text lands
        // there.
        currentInput.SetText(text);

        SetMenuEnabled(true);

        if (OnShowKeyboard != null)
        {
            OnShowKeyboard(false);
        }
    }

    public string CurrentFirstName
    {
        get { return firstNameInput.Text; }
    }

    public string CurrentLastName
    {
        get { return lastNameInput.Text; }
    }

    public string CurrentHairId
    {
        get { return hairType.CurrentItemId; }
    }

    public string CurrentFaceId
    {
        get { return faceType.CurrentItemId; }
    }

    public Color CurrentHairColor
    {
        get 
        {
            // The color is read from the visible preview's sprite, so it reflects whatever the
            // handlers last applied.
            if (playerConfig.position == "GK")
                return menuGK.HairSprite.color;

            return menuPlayer.HairSprite.color;
        }
    }

    public Color CurrentSkinColor
    {
        get
        {
            if (playerConfig.position == "GK")
                return menuGK.SkinSprite.color;

            return menuPlayer.SkinSprite.color;
        }
    }

    void HandleOnFirstNameInputClick()
    {
        currentInput = firstNameInput;
        ShowKeyboardMenu();
    }

    void HandleOnLastNameInputClick()
    {
        currentInput = lastNameInput;
        ShowKeyboardMenu();
    }

    void HandleOnSkinColorChanged(Color color)
    {
        // Both previews are updated, including the hidden one.
        menuPlayer.updateSkinColor(color);
        menuGK.updateSkinColor(color);
    }

    void HandleOnHairColorChanged(Color color)
    {
        menuPlayer.updateHairColor(color);
        menuGK.updateHairColor(color);
    }

    void HandleOnHairTypeChanged(string hairId)
    {
        menuPlayer.UpdateHair(hairId);
        menuGK.UpdateHair(hairId);
    }

    void HandleOnFaceTypeChanged(string faceId)
    {
        menuPlayer.UpdateFace(faceId);
        menuGK.UpdateFace(faceId);
    }

    void HandleOnRandomizeButtonClick()
    {
        // Each random pick raises its change event, which updates the previews the same way a
        // manual change does.
        skinColor.SetRandomIndex();
        hairType.SetRandomIndex();
        faceType.SetRandomIndex();
        hairColor.SetRandomColor(ColorPalette.HairColorList);
    }

    public void HandleInputModeChange(InputMode inputMode)
    {
        if (inputMode == InputMode.Gamepad)
        {
            // Gamepad users start on the hair option box.
            EventSystem.current.SetSelectedGameObject(hairType.gameObject);
        }

        hairType.HandleInputModeChange(inputMode);
        faceType.HandleInputModeChange(inputMode);
        skinColor.HandleInputModeChange(inputMode);
    }
}
