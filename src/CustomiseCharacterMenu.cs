/*
 * Screen for editing one player's name and looks, wrapping a CustomiseCharacterPanel with accept
 * and back buttons. While the panel's on-screen keyboard is open, the keyboard event disables this
 * menu. Accept checks the panel's data. Valid data is written to the save store under per-player
 * keys and saved before going back. Invalid data opens an OkMenu that keeps the menu disabled
 * until dismissed, after which the previous selection is restored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomiseCharacterMenu : UIMenu
{
    public Text title;

    public UIButton acceptButton, backButton;
    public CustomiseCharacterPanel characterPanel;

    OkMenu okMenu;

    GameObject lastSelectedGameObject;

    PlayerConfig playerConfig;

    public void Init(TeamConfig teamConfig, PlayerConfig playerConfig)
    {
        this.playerConfig = playerConfig;

        title.text = LocalisationManager.Retrieve("createTeam").ToUpper();

        acceptButton.SetText(LocalisationManager.Retrieve("accept").ToUpper());
        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        acceptButton.onClick += HandleOnAcceptButtonClick;
        backButton.onClick += HandleOnBackButtonClick;

        characterPanel.Init(teamConfig, playerConfig);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled menu does not react to the keyboard opening
        // or closing.
        characterPanel.OnShowKeyboard += HandleOnShowKeyboard;
    }

    void OnDisable()
    {
        characterPanel.OnShowKeyboard -= HandleOnShowKeyboard;
    }

    public override void SetMenuEnabled(bool isEnabled)
    {
        characterPanel.SetMenuEnabled(isEnabled);
        acceptButton.SetActive(isEnabled);
        backButton.SetActive(isEnabled);

        if (isEnabled)
        {
            // Re-applies the input mode on enable. Under gamepad input, the panel's handler also
            // moves the selection to the hair box.
            HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
        }
    }

    void HandleOnShowKeyboard(bool show)
    {
        SetMenuEnabled(!show);
    }

    void HandleOnAcceptButtonClick()
    {
        if (characterPanel.IsDataValid())
        {
            // The captain has dedicated save keys. Any other player uses its id, an underscore and
            // the field key; for example, id "p7" gives "p7_" followed by UserDataIds.FirstName.
            bool captain = playerConfig.id == "captain";
            bool japanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";

            UserDataStore.StorePlayerName(GameConfig.gameSaveId, !captain ? (playerConfig.id + "_" + UserDataIds.FirstName) : UserDataIds.captainFirstName, japanese, characterPanel.CurrentFirstName);
            UserDataStore.StorePlayerName(GameConfig.gameSaveId, !captain ? (playerConfig.id + "_" + UserDataIds.LastName) : UserDataIds.captainLastName, japanese, characterPanel.CurrentLastName);
            UserDataStore.StoreValue(GameConfig.gameSaveId, !captain ? (playerConfig.id + "_" + UserDataIds.HairId) : UserDataIds.captainHairId, characterPanel.CurrentHairId, false);
            // Colors are stored as hex strings produced by ColorPalette.ColorToHex.
            UserDataStore.StoreValue(GameConfig.gameSaveId, !captain ? (playerConfig.id + "_" + UserDataIds.HairColor) : UserDataIds.captainHairColor, ColorPalette.ColorToHex(characterPanel.CurrentHairColor), false);
            UserDataStore.StoreValue(GameConfig.gameSaveId, !captain ? (playerConfig.id + "_" + UserDataIds.SkinColor) : UserDataIds.captainSkinColor, ColorPalette.ColorToHex(characterPanel.CurrentSkinColor), false);
            UserDataStore.StoreValue(GameConfig.gameSaveId, !captain ? (playerConfig.id + "_" + UserDataIds.FaceId) : UserDataIds.captainFaceId, characterPanel.CurrentFaceId, false);
            // Commits all six stored values before leaving the screen.
            UserDataStore.Save(GameConfig.gameSaveId);

            Singleton<App>.Instance.Back();
        }
        else
        {
            ShowInvalidDataOkMenu();
        }
    }

    void ShowInvalidDataOkMenu()
    {
        // Remembered so focus can return to the same control after the warning closes.
        lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;

        SetMenuEnabled(false);
        okMenu = Instantiate(Singleton<UIMenuDatabase>.Instance.okMenuPrefab).GetComponent<OkMenu>();
        okMenu.Init(LocalisationManager.Retrieve("invalidDataWarning"));
        okMenu.OnOkClick += HandleOnOkButtonClick;

        // Clears the selection so no control of the disabled menu stays focused under the warning.
        EventSystem.current.SetSelectedGameObject(null);
    }

    void HandleOnOkButtonClick()
    {
        okMenu.OnOkClick -= HandleOnOkButtonClick;
        Destroy(okMenu.gameObject);

        SetMenuEnabled(true);
        // Runs after SetMenuEnabled(true), whose gamepad handling selects the hair box, so the
        // remembered control takes precedence.
        EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
    }

    void HandleOnBackButtonClick()
    {
        Singleton<App>.Instance.Back();
    }

    protected override void HandleOnInputModeChange(InputMode inputMethod)
    {
        base.HandleOnInputModeChange(inputMethod);
        characterPanel.HandleInputModeChange(inputMethod);
    }
}
