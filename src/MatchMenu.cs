/*
 * Drives the story-mode match selection screen and the side-quest pop-up for the selected match.
 * MatchMenu loads the match list and tracks the highlighted MatchItem through MatchList's
 * item-change event. When Play is pressed, it builds a fresh match configuration in MatchManager
 * and then loads either the tutorial scene or the game scene. CheckForTutorial chooses a tutorial
 * dialogue and keeps the chosen flag id in a field, so HandleOnConversationEnd can mark it as
 * shown when the conversation closes. Opening the side-quest pop-up disables the menu, and closing
 * it re-enables the menu and releases the close-button handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine.UI;

/// <summary>
/// Menu for picking the next story match. Init must run before any button or list event fires,
/// since it wires every handler and fills matchDataList.
/// </summary>
public class MatchMenu : UIMenu {

	public Text title;
	public PadButton playButton;
	public PadButton backButton;
	public MatchMenu_SideQuestPopUp sideQuestPopUp;
	public MatchList matchList;
	// Debug
	public UIButton unlockDataButton;

	/// <summary>
	/// This is the same list, in the same order, that is passed to matchList.Init, so
	/// matchList.currentIndex indexes straight into it when Play is pressed.
	/// </summary>
	private List<MatchData> matchDataList;
	private CheckMenu checkMenu;
	/// <summary>
	/// Item currently highlighted in the list; its side-quest event is subscribed only while it is
	/// current.
	/// </summary>
	private MatchItem currentMatchItem;
	/// <summary>
	/// User-data flag id of the tutorial dialogue most recently started by CheckForTutorial; it is
	/// written as true when the conversation ends.
	/// </summary>
	private string currentTutorialId;

	public void Init() {
		title.text = LocalisationManager.Retrieve("matches").ToUpper();
		matchDataList = MatchDatabase.RetrieveMatchDataList();

		// The star total over all matches is pushed to the platform stat on every Init.
		int numStars = UserDataStore.RetrieveNumUserStars(GameConfig.gameSaveId, matchDataList);
		Singleton<PlatformManager>.Instance.UpdateStatValue("Stars", numStars);

		// Subscribing before Init means any item change raised while the list is being built is
		// already handled.
		matchList.OnItemChange += HandleOnItemChange;
		matchList.Init(matchDataList);

		playButton.SetText(LocalisationManager.Retrieve("play").ToUpper());

		backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());

		playButton.onClick += OnPlayButtonClick;
		backButton.onClick += OnBackButtonClick;
		// The pop-up starts hidden; OnSideQuestClick shows it.
		sideQuestPopUp.gameObject.SetActive(false);

		// Debug
		unlockDataButton.onClick += OnUnlockDataButtonClicked;
		// The debug unlock button is visible only when BuildConfig.ShowDebug is set.
		unlockDataButton.gameObject.SetActive(BuildConfig.ShowDebug);
	}

	/// <summary>
	/// Shows at most one tutorial per call, testing in order: the first-match tutorial when the
	/// current match index is 0, the experience tutorial for any later match, then the cup-win
	/// sequences for the records at indices 6 and 13. Each branch runs only while its flag is still
	/// false, so a stored flag stops that dialogue from repeating.
	/// </summary>
	public void CheckForTutorial() {
		MatchData currentMatchData = UserDataStore.RetrieveUserCurrentMatchData(GameConfig.gameSaveId);
		// These records may be null, so the cup branches check for null before reading won.
		UserMatchData nationalCupMatchData = UserDataStore.RetrieveUserMatchByIndex(GameConfig.gameSaveId, 6);
		UserMatchData worldCupMatchData = UserDataStore.RetrieveUserMatchByIndex(GameConfig.gameSaveId, 13);

		if (currentMatchData.index == 0 && !UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownMatchTutorial)) {
			currentTutorialId = UserDataIds.hasShownMatchTutorial;
			ShowMenuTutorial("Tutorial_Match", currentMatchData);
		} else if (currentMatchData.index > 0 && !UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownExpAndTPTutorial)) {
			currentTutorialId = UserDataIds.hasShownExpAndTPTutorial;
			ShowMenuTutorial("Tutorial_ExpAndTP", currentMatchData);
		} else if (nationalCupMatchData != null && nationalCupMatchData.won && !UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownWinNationalCupTutorial)) {
			currentTutorialId = UserDataIds.hasShownWinNationalCupTutorial;
			ShowTournamentEndMenu(TournamentId.NationalCup, "Tutorial_WinNationalCup", currentMatchData);
		} else if (worldCupMatchData != null && worldCupMatchData.won && !UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownWinWorldCupTutorial)) {
			currentTutorialId = UserDataIds.hasShownWinWorldCupTutorial;
			ShowTournamentEndMenu(TournamentId.WorldCup, "Tutorial_WinWorldCup", currentMatchData);
		}

	}

	/// <summary>
	/// Shows the cup end menu first; the tutorial dialogue is started from the callback handed to
	/// that menu, not directly.
	/// </summary>
	private void ShowTournamentEndMenu(string tournamentId, string tutorialId, MatchData matchData) {
		Action callback = delegate {
			this.ShowMenuTutorial(tutorialId, matchData);
		};
		Singleton<App>.Instance.ShowStoryModeCupEndMenu(tournamentId, callback);
	}

	/// <summary>
	/// Both team slots of the conversation get the player's team for the match's tournament.
	/// </summary>
	private void ShowMenuTutorial(string dialogueId, MatchData matchData) {
		TeamConfig playerTeamConfig = UserDataStore.RetrieveUserTeamConfig(GameConfig.gameSaveId, matchData.tournamentId);
		ShowConversation("MenuTutorial", dialogueId, "Tutorial", playerTeamConfig, playerTeamConfig);
	}

	/// <summary>
	/// Button4 opens the side-quest pop-up at the first objective, but only while the menu is
	/// enabled. OnSideQuestClick disables the menu, so the button cannot reopen the pop-up while it
	/// is showing.
	/// </summary>
	void Update() {
		if (isMenuEnabled && GUIManager.Instance.inputController.GetButtonDown(InputController.ButtonName.Button4)) {
			// Check if currently selected item is available
			if (currentMatchItem.userMatchData == null) return;
			OnSideQuestClick(0);
		}
	}

	/// <summary>
	/// Moves the side-quest subscription from the previous item to the new one, so only the
	/// highlighted item can open the pop-up.
	/// </summary>
	private void HandleOnItemChange(MatchItem matchItem) {
		if (currentMatchItem != null) {
			currentMatchItem.OnSideQuestClick -= OnSideQuestClick;
		}
		currentMatchItem = matchItem;
		currentMatchItem.OnSideQuestClick += OnSideQuestClick;
		// Play is offered only for matches that have a user record.
		playButton.SetActive(matchItem.userMatchData != null);
	}

	/// <summary>
	/// Toggles the list and both buttons together with the base menu state; the side-quest pop-up
	/// uses this to lock the menu while it is open.
	/// </summary>
	public override void SetMenuEnabled(bool isEnabled) {
		base.SetMenuEnabled(isEnabled);
		matchList.SetActive(isEnabled);
		playButton.SetActive(isEnabled);
		backButton.SetActive(isEnabled);
	}

	protected override void HandleOnConversationEnd() {
		base.HandleOnConversationEnd();
		// Marks the dialogue chosen in CheckForTutorial as shown, so later checks skip it.
		UserDataStore.StoreValue(GameConfig.gameSaveId, currentTutorialId, true, true);
	}

	/// <summary>
	/// Records "MatchMenu" in App as the start menu before loading the Game scene.
	/// </summary>
	private void StartMatch() {
		Singleton<App>.Instance.startFromMenuId = "MatchMenu";
		Singleton<App>.Instance.LoadScene("Game");
	}

	/// <summary>
	/// Loads the Tutorial scene and names Game as the scene to load after it; the match config
	/// built in OnPlayButtonClick is already in place.
	/// </summary>
	private void StartTutorial() {
		Singleton<App>.Instance.startFromMenuId = "MatchMenu";
		Singleton<App>.Instance.sceneToLoadFromTutorial = "Game";
		Singleton<App>.Instance.LoadScene("Tutorial");
	}

	/// <summary>
	/// Replaces MatchManager's current match with a new story-mode match built from matchData. It
	/// sets the user against the AI, turns extra time and penalties on, and pits the player's saved
	/// team against the match's opponent team.
	/// </summary>
	private void CreateMatchConfig(MatchData matchData) {
		MatchManager.instance.currentMatch = new Match();
		MatchManager.instance.currentMatch.matchConfig = new MatchConfig(matchData.gameMode);
		MatchManager.instance.currentMatch.matchConfig.metaGameMode = MetaGameMode.Story;
		MatchManager.instance.currentMatch.matchConfig.useExtraTime = true;
		MatchManager.instance.currentMatch.matchConfig.usePK = true;
		MatchManager.instance.currentMatch.matchConfig.tournamentId = matchData.tournamentId;
		MatchManager.instance.currentMatch.matchConfig.id = matchData.id;
		MatchManager.instance.currentMatch.matchConfig.p1TeamControlerMode = TeamMode.User;
		MatchManager.instance.currentMatch.matchConfig.p2TeamControlerMode = TeamMode.AI;
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig = UserDataStore.RetrieveUserTeamConfig(GameConfig.gameSaveId, matchData.tournamentId);
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(matchData.teamId);
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.userName = "PLAYER 1";
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.userName = "CPU";
		// The player team level is set to 0 while the opponent takes matchData.maxLevel; both
		// teams get GameConfig.MaxLevel as maxLevel.
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.level = 0;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.level = matchData.maxLevel;
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.maxLevel = GameConfig.MaxLevel;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.maxLevel = GameConfig.MaxLevel;
		// Only the opponent receives the difficulty stat modifier.
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.statModifier = RetrieveStatModifier();
		MatchManager.instance.currentMatch.matchConfig.duration = GameConfig.storyModeMatchDuration;
		Debug.Log("STAT MODIFIER: " + MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.statModifier);
		MatchManager.instance.currentMatch.matchConfig.weather = matchData.weather;
	}

	/// <summary>
	/// Maps the difficulty setting to a stat modifier. Any value other than Easy, Normal or Hard,
	/// null included, matches no case and falls through to the Normal modifier.
	/// </summary>
	private float RetrieveStatModifier() {
		string difficultyMode = Singleton<SettingsStore>.Instance.RetrieveSetting<string>(SettingsIds.difficultyMode);

		switch (difficultyMode) {
		case "Easy":
			return GameConfig.EasyModeStatModifier;
		case "Normal":
			return GameConfig.NormalModeStatModifier;
		case "Hard":
			return GameConfig.HardModeStatModifier;
		}

		return GameConfig.NormalModeStatModifier;
	}

	/// <summary>
	/// Reads the tutorial flag first and disables the menu so no further input reaches it. It then
	/// builds the match config before either scene load, so both paths have it.
	/// </summary>
	private void OnPlayButtonClick() {
		MatchData selectedMatchData = matchDataList[matchList.currentIndex];
		bool hasShownTutorial = UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.hasShownTutorial);
		SetMenuEnabled(false);
		CreateMatchConfig(selectedMatchData);
		if (!hasShownTutorial) {
			StartTutorial();
		} else {
			StartMatch();
		}
	}

	private void OnBackButtonClick() {
		Singleton<App>.Instance.Back();
	}

	/// <summary>
	/// objectiveIndex picks the first objective shown; Update passes 0.
	/// </summary>
	private void OnSideQuestClick(int objectiveIndex) {
		sideQuestPopUp.Show(currentMatchItem.matchData, objectiveIndex);
		// Added on every open and removed in OnSideQuestPopUpClose, so each open holds exactly one
		// close handler.
		sideQuestPopUp.closeButton.onClick += OnSideQuestPopUpClose;
		SetMenuEnabled(false);
	}

	private void OnSideQuestPopUpClose() {
		sideQuestPopUp.closeButton.onClick -= OnSideQuestPopUpClose;
		sideQuestPopUp.Hide();
		SetMenuEnabled(true);
	}

	/// <summary>
	/// Debug action that stores every entry of matchDataList into the user save, creates the player
	/// data list for the World Cup tournament and saves the result.
	/// </summary>
	private void OnUnlockDataButtonClicked() {

		for (int i = 0; i < matchDataList.Count; i++) {
			UserDataStore.StoreMatchData(GameConfig.gameSaveId, matchDataList[i]);
		}

		UserDataStore.CreatePlayerDataListForTournament(GameConfig.gameSaveId, TournamentId.WorldCup);
		UserDataStore.Save(GameConfig.gameSaveId);
	}

	/// <summary>
	/// Forwards the input mode to the list and the pop-up, so their button sets follow the current
	/// input device.
	/// </summary>
	protected override void HandleOnInputModeChange(InputMode inputMethod) {
		base.HandleOnInputModeChange(inputMethod);
		matchList.OnInputMethodChange(inputMethod);
		sideQuestPopUp.OnInputMethodChange(inputMethod);
	}
}

/// <summary>
/// Pop-up that shows one side-quest objective of a match at a time, with its reward items and a
/// tick when the user record marks it complete. The left and right buttons and LB/RB page through
/// the objectives with wrap-around.
/// </summary>
public class MatchMenu_SideQuestPopUp : MonoBehaviour {

	public Text objectiveTitle;
	public Text objectiveLabel;
	public Text itemsTitle;

	public MatchSideQuest_Item item01UIItem;
	public MatchSideQuest_Item item02UIItem;

	public GameObject noItem01UIItem;
	public GameObject noItem02UIItem;

	public UIButton leftButton;
	public UIButton rightButton;
	public UIButton LBButton;
	public UIButton RBButton;
	public GameObject tickIcon;
	public UIButton closeButton;

	private MatchData matchData;
	private List<SideQuestData> sideQuestDataList;
	private int currentObjectiveIndex;
	private CustomAnimationHandler animationHandler;

	/// <summary>
	/// The animation handler on the same object plays the Show and Hide clips.
	/// </summary>
	void Awake() {
		animationHandler = GetComponent<CustomAnimationHandler>();
	}

	/// <summary>
	/// Button2 triggers the close button's click, which gives gamepad users a way to close the
	/// pop-up while closeButton itself is hidden in gamepad mode. Unity calls Update only while the
	/// pop-up object is active.
	/// </summary>
	void Update() {
		if (GUIManager.Instance.inputController.GetButtonDown(InputController.ButtonName.Button2)) {
			closeButton.onButtonClick();
		}
	}

	/// <summary>
	/// Loads the side-quest list for the match, fills the view for index, then activates and
	/// animates the pop-up and wires the paging buttons. Hide removes those same four
	/// subscriptions.
	/// </summary>
	public void Show(MatchData matchData, int index) {
		this.matchData = matchData;
		sideQuestDataList = SideQuestDatabase.RetrieveSideQuestDataList(matchData.id);
		currentObjectiveIndex = index;
		UpdateData(index);

		gameObject.SetActive(true);
		animationHandler.Play("Show");
		leftButton.onClick += OnLeftButtonClick;
		rightButton.onClick += OnRightButtonClick;
		LBButton.onClick += OnLeftButtonClick;
		RBButton.onClick += OnRightButtonClick;

		// Sets the visibility of LB/RB versus the close button for the current input mode on every
		// open.
		OnInputMethodChange(GUIManager.Instance.currentInputMode);
	}

	/// <summary>
	/// Rebuilds the view for sideQuestDataList[index]; index must lie within that list and within
	/// the user record's sideQuestComplete array.
	/// </summary>
	private void UpdateData(int index) {

		UserMatchData userMatchData = UserDataStore.RetrieveUserMatchById(GameConfig.gameSaveId, matchData.id);
		SideQuestData sideQuestData = sideQuestDataList[index];
		objectiveTitle.text = LocalisationManager.Retrieve("objective").ToUpper();
		itemsTitle.text = LocalisationManager.Retrieve("items").ToUpper();
		objectiveLabel.text = sideQuestData.desc.ToUpper();

		// An item count of 0 or less means no reward in that slot, so the item view is hidden and
		// its placeholder object is shown instead.
		bool hasItem01 = sideQuestData.itemCount1 > 0;
		bool hasItem02 = sideQuestData.itemCount2 > 0;

		if (hasItem01) {
			ItemData itemData = ItemDatabase.RetrieveItemData(sideQuestData.itemId1);
			item01UIItem.Init(itemData, sideQuestData.itemCount1);
		}

		if (hasItem02) {
			ItemData itemData = ItemDatabase.RetrieveItemData(sideQuestData.itemId2);
			item02UIItem.Init(itemData, sideQuestData.itemCount2);
		}

		item01UIItem.gameObject.SetActive(hasItem01);
		item02UIItem.gameObject.SetActive(hasItem02);

		noItem01UIItem.gameObject.SetActive(!hasItem01);
		noItem02UIItem.gameObject.SetActive(!hasItem02);

		bool isComplete = userMatchData.sideQuestComplete[index] == true;
		tickIcon.SetActive(isComplete);
	}

	/// <summary>
	/// The object is deactivated in OnAnimationEnd once the Hide clip finishes, not here.
	/// </summary>
	public void Hide() {
		animationHandler.Play("Hide");
		animationHandler.OnAnimationEnd += OnAnimationEnd;
		leftButton.onClick -= OnLeftButtonClick;
		rightButton.onClick -= OnRightButtonClick;
		LBButton.onClick -= OnLeftButtonClick;
		RBButton.onClick -= OnRightButtonClick;
	}

	/// <summary>
	/// Steps back one objective, wrapping from the first to the last: with 3 objectives, index 0
	/// becomes 2.
	/// </summary>
	private void OnLeftButtonClick() {
		currentObjectiveIndex--;
		if (currentObjectiveIndex < 0) {
			currentObjectiveIndex = sideQuestDataList.Count - 1;
		}
		UpdateData(currentObjectiveIndex);
	}

	/// <summary>
	/// Steps forward one objective, wrapping from the last to the first: with 3 objectives, index 2
	/// becomes 0.
	/// </summary>
	private void OnRightButtonClick() {
		currentObjectiveIndex++;
		if (currentObjectiveIndex > sideQuestDataList.Count - 1) {
			currentObjectiveIndex = 0;
		}
		UpdateData(currentObjectiveIndex);
	}

	/// <summary>
	/// Gamepad mode shows LB/RB and hides the close button, since Button2 closes the pop-up
	/// instead; other modes do the reverse.
	/// </summary>
	public void OnInputMethodChange(InputMode inputMode) {
		if (inputMode == InputMode.Gamepad) {
			LBButton.gameObject.SetActive(true);
			RBButton.gameObject.SetActive(true);
			closeButton.gameObject.SetActive(false);
		} else {
			LBButton.gameObject.SetActive(false);
			RBButton.gameObject.SetActive(false);
			closeButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Unsubscribes first, so the handler runs once per Hide.
	/// </summary>
	private void OnAnimationEnd(string animationName) {
		animationHandler.OnAnimationEnd -= OnAnimationEnd;
		gameObject.SetActive(false);
	}
}



/// <summary>
/// Button that reports its own index through OnSelect when clicked; fill shows whether that side
/// quest is completed.
/// </summary>
public class SideQuestUIButton : UIButton {

	public event Action<int> OnSelect;

	public GameObject fill;
	private int index;

	/// <summary>
	/// Stores the index later reported through OnSelect and shows fill only when hasCompleted is
	/// true.
	/// </summary>
	public void Init(int index, bool hasCompleted) {
		this.index = index;
		fill.SetActive(hasCompleted);
		onClick += OnStarButtonClick;
	}

	public void OnStarButtonClick() {
		if (OnSelect != null) {
			OnSelect(index);
		}
	}
}
