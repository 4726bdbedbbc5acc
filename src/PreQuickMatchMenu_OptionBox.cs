/*
 * Builds the quick match option list at runtime and exposes its current choices as typed
 * properties. Init creates six rows from the prefab, each with a localised title and label/value
 * pairs. It adds them to itemList, sets their default indices, and then calls InitList with
 * GUIManager's shared controller. Clicks on the match mode and game mode rows are passed on as
 * events. The other rows are only read through the properties when a match is built. When gamepad
 * input is active, the first row is selected so the pad has a starting focus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Object = System.Object;
using System.Collections.Generic;

public enum QuickMatchMode {
	P1_vs_P2,
	P1_vs_CPU
};

public class PreQuickMatchMenu_OptionBox : UIMenuList<OptionItemUIButton> {
	/// <summary>
	/// Raised only from the row click handlers. Neither SetIndex in Init nor SetPrevMatchMode
	/// raises these.
	/// </summary>
	public event Action<QuickMatchMode> OnMatchModeChanged;
	public event Action<string> OnGameModeChanged;

	private OptionItemUIButton gameModeItem;
	private OptionItemUIButton matchModeItem;
	private OptionItemUIButton durationItem;
	private OptionItemUIButton extraTimeItem;
	private OptionItemUIButton pkItem;
	private OptionItemUIButton weatherItem;

	public GameObject itemButtonPrefab;

	public void Init() {
		var sevenASide = LocalisationManager.Retrieve("sevenASide").ToUpper();
		var elevenASide = LocalisationManager.Retrieve("elevenASide").ToUpper();
		var p1vsp2 = LocalisationManager.Retrieve("p1vsp2").ToUpper();
		var p1vscpu = LocalisationManager.Retrieve("p1vscpu").ToUpper();
		var yes = LocalisationManager.Retrieve("yes").ToUpper();
		var no = LocalisationManager.Retrieve("no").ToUpper();
		var sunny = LocalisationManager.Retrieve("sunny").ToUpper();
		var rainy = LocalisationManager.Retrieve("rainy").ToUpper();
		var hot = LocalisationManager.Retrieve("hot").ToUpper();
		var random = LocalisationManager.Retrieve("random").ToUpper();

		// The order of the Add calls below decides which row is itemList[0], the one
		// HandleOnInputMethodChange focuses.
		this.itemList = new List<OptionItemUIButton>();

		gameModeItem = Instantiate(itemButtonPrefab).GetComponent<OptionItemUIButton>();
		gameModeItem.Init(LocalisationManager.Retrieve("gameMode").ToUpper(), new List<MultiButtonPair> {
			new MultiButtonPair(sevenASide, GameMode.SevenASide),
			new MultiButtonPair(elevenASide, GameMode.ElevenASide)
		});

		matchModeItem = Instantiate(itemButtonPrefab).GetComponent<OptionItemUIButton>();
		matchModeItem.Init(LocalisationManager.Retrieve("matchMode").ToUpper(), new List<MultiButtonPair> {
			new MultiButtonPair(p1vsp2, QuickMatchMode.P1_vs_P2),
			new MultiButtonPair(p1vscpu, QuickMatchMode.P1_vs_CPU)
		});

		durationItem = Instantiate(itemButtonPrefab).GetComponent<OptionItemUIButton>();
		durationItem.Init(LocalisationManager.Retrieve("halfDuration").ToUpper(), GameConfig.RetrieveDurationMultiButtonPairList());

		extraTimeItem = Instantiate(itemButtonPrefab).GetComponent<OptionItemUIButton>();
		extraTimeItem.Init(LocalisationManager.Retrieve("extraTime").ToUpper(), new List<MultiButtonPair> {
			new MultiButtonPair(yes, true),
			new MultiButtonPair(no, false)
		});

		pkItem = Instantiate(itemButtonPrefab).GetComponent<OptionItemUIButton>();
		pkItem.Init(LocalisationManager.Retrieve("pk").ToUpper(), new List<MultiButtonPair> {
			new MultiButtonPair(yes, true),
			new MultiButtonPair(no, false)
		});

		weatherItem = Instantiate(itemButtonPrefab).GetComponent<OptionItemUIButton>();
		weatherItem.Init(LocalisationManager.Retrieve("weather").ToUpper(), new List<MultiButtonPair> {
			new MultiButtonPair(sunny, Weather.Sunny),
			new MultiButtonPair(rainy, Weather.Rainy),
			new MultiButtonPair(hot, Weather.Hot),
			new MultiButtonPair(random, Weather.Random)
		});

		itemList.Add(gameModeItem);
		itemList.Add(matchModeItem);
		itemList.Add(durationItem);
		itemList.Add(extraTimeItem);
		itemList.Add(pkItem);
		itemList.Add(weatherItem);

		// Index 0 picks each row's first pair: P1_vs_P2, seven-a-side, extra time yes, PK yes, and
		// sunny. Duration starts at index 1, the second entry of GameConfig's list.
		matchModeItem.SetIndex(0);
		gameModeItem.SetIndex(0);
		durationItem.SetIndex(1);
		extraTimeItem.SetIndex(0);
		pkItem.SetIndex(0);
		weatherItem.SetIndex(0);

		this.InitList(GUIManager.Instance.inputController);
		matchModeItem.onClick += this.HandleOnMatchModeItemButtonClick;
		gameModeItem.onClick += this.HandleOnGameModeItemButtonClick;

		// Applied once for the current mode, then subscribed for later changes. OnDestroy removes
		// the subscription again.
		HandleOnInputMethodChange(GUIManager.Instance.currentInputMode);
		GUIManager.Instance.OnInputModeChange += HandleOnInputMethodChange;
	}

	protected override float ItemSize {
		get { return 80.0f; }
	}

	protected override float padScrollSpeed {
		get { return 25.0f; }
	}

	void OnDestroy() {
		GUIManager.Instance.OnInputModeChange -= HandleOnInputMethodChange;
	}

	public void SetMenuEnabled(bool isEnabled) {
		for (int i = 0; i < itemList.Count; i++) {
			itemList[i].SetActive(isEnabled);
		}

		if (isEnabled) {
			HandleOnInputMethodChange(GUIManager.Instance.currentInputMode);
		}
	}

	/// <summary>
	/// Moves the match mode row back one index without raising OnMatchModeChanged.
	/// </summary>
	public void SetPrevMatchMode() {
		this.matchModeItem.SetIndex(this.matchModeItem.currentIndex - 1);
	}

	private void HandleOnMatchModeItemButtonClick() {
		QuickMatchMode matchMode = (QuickMatchMode)matchModeItem.CurrentValue;

		if (OnMatchModeChanged != null) {
			OnMatchModeChanged(matchMode);
		}
	}

	private void HandleOnGameModeItemButtonClick() {
		// GameMode values are stored as strings, so ToString gives the same value that the Mode
		// property casts out.
		String gameMode = gameModeItem.CurrentValue.ToString();

		if (OnGameModeChanged != null) {
			OnGameModeChanged(gameMode);
		}
	}

	private void HandleOnInputMethodChange(InputMode inputMethod) {
		// Reads GUIManager's current mode rather than the argument. With a gamepad, focus goes to
		// the game mode row.
		if (GUIManager.Instance.currentInputMode == InputMode.Gamepad) {
			EventSystem.current.SetSelectedGameObject(this.itemList[0].gameObject);
		}
	}

	/// <summary>
	/// Each property unboxes the value stored in its row's pairs. The cast must match the stored
	/// type exactly, or it throws InvalidCastException.
	/// </summary>
	public int Duration {
		get {
			return (int)durationItem.CurrentValue;
		}
	}

	public string Mode {
		get {
			return (string)gameModeItem.CurrentValue;
		}
	}

	public QuickMatchMode MatchMode {
		get {
			return (QuickMatchMode)matchModeItem.CurrentValue;
		}
	}

	public Weather Weather {
		get {
			return (Weather)weatherItem.CurrentValue;
		}
	}

	public bool UseExtraTime {
		get {
			return (bool)extraTimeItem.CurrentValue;
		}
	}

	public bool UsePK {
		get {
			return (bool)pkItem.CurrentValue;
		}
	}
}
