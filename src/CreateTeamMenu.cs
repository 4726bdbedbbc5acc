/*
 * Runs a step-by-step team creation wizard in which the ordered `menus` array is shown one
 * sub-menu at a time, with `menuIndex` pointing at the visible one. Accept checks the current
 * step's `IsDataValid` and either shows a warning dialog or advances. On the last step, accept
 * hides every control, shows a loading circle and writes the captain, kit and emblem choices into
 * the save store before opening story mode. Back steps to the previous sub-menu or, from the first
 * one, leaves through the app. `Init` must run first, because it wires the button handlers, resets
 * `menuIndex` and initialises every sub-menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CreateTeamMenu : UIMenu 
{
	public GameObject titleGameObject;
	public Text title;
	public UIButton acceptButton;
	public UIButton backButton;
	public GameObject loadingCircle;

	public CreateTeamMenu_Captain captainMenu;
	public CreateTeamMenu_Kit kitMenu;
	public CreateTeamMenu_Emblem emblemMenu;
	/// <summary>
	/// The order of this array is the order of the steps. `captainMenu`, `kitMenu` and `emblemMenu`
	/// are read directly at save time, whatever their position here.
	/// </summary>
	public CreateTeamMenu_SubMenu[] menus;

	/// <summary>
	/// Index of the visible sub-menu, kept within 0 to `menus.Length - 1` by `MoveToNextMenu` and
	/// `onBackButtonClick`.
	/// </summary>
	private int menuIndex;
	private OkMenu okMenu;
	/// <summary>
	/// Holds the focused object from before the warning dialog, so `HandleOnOkButtonClick` can give
	/// focus back to it.
	/// </summary>
	private GameObject lastSelectedGameObject;

	public void Init()
	{
		titleGameObject.SetActive(true);

		loadingCircle.gameObject.SetActive(false);
		title.text = LocalisationManager.Retrieve("createTeam").ToUpper();
		acceptButton.SetText(LocalisationManager.Retrieve("accept").ToUpper());
		backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
		acceptButton.onClick += onAcceptButtonClick;
		backButton.onClick += onBackButtonClick;
		menuIndex = 0;

		// Each sub-menu is switched on while its `Init` runs and then hidden again. The kit step's
		// `Init` collects selectables with `GetComponentsInChildren`, which by default skips
		// inactive objects.
		for (int i = 0; i < menus.Length; i++)
		{
			menus[i].gameObject.SetActive(true);
			menus[i].Init(this);
			menus[i].gameObject.SetActive(false);
		}

		// By now every sub-menu has its `createTeamMenu` set, so activating the first one lets it
		// pull the other steps' current values into its preview.
		menus[0].SetSubMenuActive(true);
	}

	/// <summary>
	/// Used to lock the wizard while a dialog or keyboard is open. Re-enabling replays the current
	/// input mode so the visible step can set its gamepad focus again.
	/// </summary>
	public override void SetMenuEnabled(bool isEnabled)
	{
		CurrentMenu.SetMenuEnabled(isEnabled);
		acceptButton.SetActive(isEnabled);
		backButton.SetActive(isEnabled);

		if (isEnabled)
		{
			HandleOnInputModeChange(GUIManager.Instance.currentInputMode);
		}
	}

	private void onAcceptButtonClick()
	{
		// Each sub-menu supplies its own validity rule: the kit step needs a non-blank team name,
		// the emblem step is always valid, and the captain step defers to its panel.
		if (!CurrentMenu.IsDataValid)
		{
			ShowInvalidDataOkMenu();
		}
		else
		{
			MoveToNextMenu();
		}
	}

	private void MoveToNextMenu()
	{
		// With three menus, indices 0 and 1 advance to the next step; at index 2 the else branch
		// hides everything and saves.
		if (menuIndex < menus.Length - 1)
		{
			menus[menuIndex].SetSubMenuActive(false);
			menuIndex++;
			menus[menuIndex].SetSubMenuActive(true);
		}
		else
		{
			// Title, step and buttons are hidden before saving, so no further accept or back
			// clicks can arrive while the save is written.
			titleGameObject.SetActive(false);
			menus[menuIndex].SetSubMenuActive(false);
			loadingCircle.gameObject.SetActive(true);
			acceptButton.gameObject.SetActive(false);
			backButton.gameObject.SetActive(false);
			CreateSaveData();
		}
	}

	/// <summary>
	/// Creates a fresh save slot at `GameConfig.gameSaveId` and then fills it. Colours go in as hex
	/// strings from `ColorPalette.ColorToHex`, and the two captain names go through
	/// `StorePlayerName` with the Japanese-language flag.
	/// </summary>
	private void CreateSaveData()
	{
		bool isJapanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";

		Singleton<GameDataManager>.Instance.CreateGameSaveData(GameConfig.gameSaveId);

		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamName, kitMenu.TeamName, false);
		UserDataStore.StorePlayerName(GameConfig.gameSaveId, UserDataIds.captainFirstName, isJapanese, captainMenu.CaptainFirstName);
		UserDataStore.StorePlayerName(GameConfig.gameSaveId, UserDataIds.captainLastName, isJapanese, captainMenu.CaptainLastName);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamKitId, kitMenu.TeamKitId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamKitColor01, ColorPalette.ColorToHex(kitMenu.TeamKitColor01), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamKitColor02, ColorPalette.ColorToHex(kitMenu.TeamKitColor02), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamKitColor03, ColorPalette.ColorToHex(kitMenu.TeamKitColor03), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.captainHairId, captainMenu.CaptainHairId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.captainHairColor, ColorPalette.ColorToHex(captainMenu.CaptainHairColor), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.captainSkinColor, ColorPalette.ColorToHex(captainMenu.CaptainSkinColor), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.captainFaceId, captainMenu.CaptainFaceId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemBaseId, emblemMenu.teamEmblemBaseId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemBaseColor, ColorPalette.ColorToHex(emblemMenu.teamEmblemBaseColor), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemTopId, emblemMenu.teamEmblemTopId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemTopColor01, ColorPalette.ColorToHex(emblemMenu.teamEmblemTopColor01), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemTopColor02, ColorPalette.ColorToHex(emblemMenu.teamEmblemTopColor02), false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemCenterId, emblemMenu.teamEmblemCenterId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemBottomId, emblemMenu.teamEmblemBottomId, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.teamEmblemBottomColor, ColorPalette.ColorToHex(emblemMenu.teamEmblemBottomColor), false);

		// Formation keys are made per tournament by prefixing the tournament id, so the national
		// and world cups each keep their own default formation.
		UserDataStore.StoreValue(GameConfig.gameSaveId, TournamentId.NationalCup + UserDataIds.teamFormationId, FormationId.Formation_312, false);
		UserDataStore.StoreValue(GameConfig.gameSaveId, TournamentId.WorldCup + UserDataIds.teamFormationId, FormationId.Formation_442, false);

		// Seeds the new save with the match data stored under "nationalCupGroupRound1".
		MatchData suddenDeathMatchData = MatchDatabase.RetrieveMatchData("nationalCupGroupRound1");
		UserDataStore.StoreMatchData(GameConfig.gameSaveId, suddenDeathMatchData);

		UserDataStore.CreatePlayerDataListForTournament(GameConfig.gameSaveId, TournamentId.NationalCup);

		// `Save` comes after every store call, and the story mode menu opens only after the save.
		UserDataStore.Save(GameConfig.gameSaveId);

		Singleton<App>.Instance.ShowStoryModeMenu(true);
	}

	private void onBackButtonClick()
	{
		// From index 0 there is no earlier step, so back leaves the wizard through `App.Back`.
		if (menuIndex > 0)
		{
			menus[menuIndex].SetSubMenuActive(false);
			menuIndex--;
			menus[menuIndex].SetSubMenuActive(true);
		}
		else
		{
			Singleton<App>.Instance.Back();
		}
	}

	private void ShowInvalidDataOkMenu()
	{
		// The focused object is remembered before the wizard is disabled, and the selection is
		// cleared so nothing behind the dialog stays selected.
		lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
		SetMenuEnabled(false);
		okMenu = Instantiate(Singleton<UIMenuDatabase>.Instance.okMenuPrefab).GetComponent<OkMenu>();
		okMenu.Init(LocalisationManager.Retrieve("invalidDataWarning"));
		okMenu.OnOkClick += HandleOnOkButtonClick;
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Unsubscribes before destroying the dialog, then re-enables the wizard and restores the focus
	/// saved in `ShowInvalidDataOkMenu`.
	/// </summary>
	private void HandleOnOkButtonClick()
	{
		okMenu.OnOkClick -= HandleOnOkButtonClick;
		Destroy(okMenu.gameObject);
		SetMenuEnabled(true);
		EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
	}

	/// <summary>
	/// Only the visible sub-menu receives input mode changes; hidden steps refresh theirs when
	/// `SetSubMenuActive` shows them.
	/// </summary>
	protected override void HandleOnInputModeChange(InputMode inputMethod)
	{
		base.HandleOnInputModeChange(inputMethod);
		menus[menuIndex].OnInputMethodChange(inputMethod);
	}

	private CreateTeamMenu_SubMenu CurrentMenu
	{
		get
		{
			return menus[menuIndex];
		}
	}
}
