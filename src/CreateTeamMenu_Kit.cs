/*
 * Kit step of the wizard: it edits the team name through an on-screen keyboard, the kit type
 * through an option box and three kit colours through a colour box, and previews them on
 * `menuPlayer`. The colour getters read back from the preview's kit sprites, so the sprite colours
 * are the values that get saved. While the keyboard is open, the parent wizard and the randomize
 * button are disabled and automatic navigation of this step's selectables is switched off. All of
 * this is restored when the keyboard ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateTeamMenu_Kit : CreateTeamMenu_SubMenu 
{
	public MenuPlayer menuPlayer;
	public UnityEngine.UI.Text teamNameTitle;
	public UIButton teamNameInput;
	public CreateTeamMenu_OptionBox kitType;
	public CreateTeamMenu_KitColorBox kitColor;
	public UIButton randomizeButton;

	private TeamConfig teamConfig;
	private KeyboardMenu keyboardMenu;
	private List<Selectable> selectableList;

	public override void Init(CreateTeamMenu createTeamMenu)
	{
		this.createTeamMenu = createTeamMenu;
		teamNameTitle.text = LocalisationManager.Retrieve("teamName").ToUpper();
		teamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Toshima);
		// The preview starts from the Toshima config and the stored user captain, and the team
		// name starts as the config name in upper case.
		menuPlayer.Init(teamConfig, PlayersStore.UserCaptain);

		teamNameInput.SetText(teamConfig.name.ToUpper());
		teamNameInput.onClick += HandleOnTeamNameInputClick;

		kitType.Init(KitId.KitIdList, LocalisationManager.Retrieve("kit"));
		kitColor.Init(menuPlayer);

		// The box is set to the preview's current kit before the change handler is attached.
		kitType.SetId(menuPlayer.CurrentKitId);
		kitType.onOptionChanged += HandleOnKitTypeChanged;
		kitColor.OnColorChanged += HandleOnKitColorChanged;
		randomizeButton.SetText(LocalisationManager.Retrieve("randomize").ToUpper());
		randomizeButton.onClick += HandleOnRandomizeButtonClick;

		// Only selectables with Automatic navigation are recorded, so the keyboard code later
		// switches back to Automatic exactly those and leaves explicitly wired ones untouched.
		selectableList = new List<Selectable>();
		Selectable[] selectables = GetComponentsInChildren<Selectable>();
		foreach (Selectable selectable in selectables)
		{
			if (selectable.navigation.mode == Navigation.Mode.Automatic)
			{
				selectableList.Add(selectable);
			}
		}
	}

	public override void SetSubMenuActive(bool isActive)
	{
		if (isActive && createTeamMenu != null)
		{
			// Copies the captain's look from the captain step, so the kit is shown on the current
			// captain.
			menuPlayer.updateSkinColor(createTeamMenu.captainMenu.CaptainSkinColor);
			menuPlayer.updateHairColor(createTeamMenu.captainMenu.CaptainHairColor);
			menuPlayer.UpdateHair(createTeamMenu.captainMenu.CaptainHairId);
			menuPlayer.UpdateFace(createTeamMenu.captainMenu.CaptainFaceId);
		}

		gameObject.SetActive(isActive);

		OnInputMethodChange(GUIManager.Instance.currentInputMode);
	}

	private void ShowKeyboardMenu()
	{
		createTeamMenu.SetMenuEnabled(false);
		randomizeButton.SetActive(false);
		SetSelectableNavigationMode(Navigation.Mode.None);
		keyboardMenu = Instantiate(Singleton<UIMenuDatabase>.Instance.keyboardMenuPrefab).GetComponent<KeyboardMenu>();

		bool isJapanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";
		// The name is limited to 6 characters in Japanese and 10 otherwise, and the keyboard
		// starts from the current label with surrounding spaces trimmed.
		int maxNumChars = isJapanese ? 6 : 10;
		keyboardMenu.Init(teamNameInput.ButtonText.text.Trim(), maxNumChars);
		keyboardMenu.OnEnd += HandleOnKeyboardMenuEnd;
	}

	/// <summary>
	/// Unsubscribes and destroys the keyboard first, then applies the text, restores navigation and
	/// re-enables the controls that `ShowKeyboardMenu` turned off.
	/// </summary>
	private void HandleOnKeyboardMenuEnd(string text)
	{
		keyboardMenu.OnEnd -= HandleOnKeyboardMenuEnd;
		Destroy(keyboardMenu.gameObject);
		teamNameInput.SetText(text);
		SetSelectableNavigationMode(Navigation.Mode.Automatic);
		createTeamMenu.SetMenuEnabled(true);
		randomizeButton.SetActive(true);
	}

	private void SetSelectableNavigationMode(Navigation.Mode navigationMode)
	{
		for (int i = 0; i < selectableList.Count; i++)
		{
			// A fresh `Navigation` struct leaves all other fields at their defaults; only the mode
			// is set.
			Navigation navigation = new Navigation();
			navigation.mode = navigationMode;
			selectableList[i].navigation = navigation;
		}
	}

	private void HandleOnTeamNameInputClick()
	{
		ShowKeyboardMenu();
	}

	private void HandleOnKitColorChanged(int index, Color color)
	{
		menuPlayer.updateKitColor(index, color);
	}

	private void HandleOnKitTypeChanged(string kitId)
	{
		menuPlayer.UpdateKit(kitId);
	}

	private void HandleOnRandomizeButtonClick()
	{
		kitType.SetRandomIndex();
		kitColor.SetRandomColor();
	}

	public override void OnInputMethodChange(InputMode inputMode)
	{
		if (inputMode == InputMode.Gamepad)
		{
			EventSystem.current.SetSelectedGameObject(kitType.gameObject);
		}

		kitColor.HandleInputModeChange(inputMode);
	}

	/// <summary>
	/// This is the button label exactly as typed. `CreateSaveData` stores it as it is; only
	/// `IsDataValid` trims it.
	/// </summary>
	public string TeamName
	{
		get
		{
			return teamNameInput.ButtonText.text;
		}
	}

	public string TeamKitId
	{
		get
		{
			return kitType.CurrentItemId;
		}
	}

	/// <summary>
	/// The three kit colour getters read `kitSpriteList` slots 0, 1 and 2 of the preview.
	/// </summary>
	public Color TeamKitColor01
	{
		get
		{
			return menuPlayer.kitSpriteList[0].color;
		}
	}

	public Color TeamKitColor02
	{
		get
		{
			return menuPlayer.kitSpriteList[1].color;
		}
	}

	public Color TeamKitColor03
	{
		get
		{
			return menuPlayer.kitSpriteList[2].color;
		}
	}

	public override bool IsDataValid
	{
		get
		{
			// A name made only of spaces fails: for example, "   " trims to "" and is rejected.
			return !string.IsNullOrEmpty(TeamName.Trim());
		}
	}
}
