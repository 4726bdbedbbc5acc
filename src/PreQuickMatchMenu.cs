/*
 * Runs the quick match setup screen: each side picks a team, the options are chosen, and a match
 * is started. Init wires up the option box events and the team buttons. Clicking a team button
 * disables the menu, opens that side's picker and gives GUIManager the picker's input controller;
 * the picker's click or close callback then turns the menu back on. Picks are stored per game
 * mode, so switching between seven-a-side and eleven-a-side restores that mode's last teams. Play
 * writes a MatchConfig to MatchManager from the options and the team buttons, then loads the Game
 * scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class PreQuickMatchMenu : UIMenu {
	public Text title;
	public Text optionsTitle;
	public VSMenuTeamButton p1TeamButton;
	public VSMenuTeamButton p2TeamButton;
	public PreQuickMatchMenu_SelectTeam p1SelectTeam;
	public PreQuickMatchMenu_SelectTeam p2SelectTeam;
	public PreQuickMatchMenu_OptionBox options;
	public Text p1ControllerLabel;
	public Text p2ControllerLabel;
	public PadButton playButton;
	public PadButton backButton;
	private List<TeamConfig> userTeamDataList;

	/// <summary>
	/// The last team picked for each side in each game mode. Null means nothing has been picked yet
	/// in that mode, and HandleOnGameModeChanged then resets the button instead of restoring a
	/// team.
	/// </summary>
	private TeamConfig lastSevenASideP1TeamConfig;
	private TeamConfig lastSevenASideP2TeamConfig;
	private TeamConfig lastElevenASideP1TeamConfig;
	private TeamConfig lastElevenASideP2TeamConfig;

	private InputController p2TeamInputController;

	public void Init() {
		this.title.text = LocalisationManager.Retrieve("quickMatch").ToUpper();
		this.optionsTitle.text = LocalisationManager.Retrieve("options").ToUpper();
		this.playButton.SetText(LocalisationManager.Retrieve("play").ToUpper());
		this.backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());

		this.options.Init();
		this.options.OnMatchModeChanged += this.HandleOnMatchModeChanged;
		this.options.OnGameModeChanged += this.HandleOnGameModeChanged;

		this.p1TeamButton.Init();
		this.p2TeamButton.Init();

		// Called directly once because the option box raises OnMatchModeChanged only on later
		// clicks. Its initial index 0 is P1_vs_P2, so the labels and controllers start in the
		// two-player setup.
		this.HandleOnMatchModeChanged(this.options.MatchMode);

		this.p1SelectTeam.gameObject.SetActive(false);
		this.p2SelectTeam.gameObject.SetActive(false);

		// Play stays hidden until both team buttons report HasChosenTeam. UpdateCanPlay is what
		// shows it again.
		this.playButton.SetActive(false);

		this.p1TeamButton.onClick += onP1TeamButtonClick;
		this.p2TeamButton.onClick += onP2TeamButtonClick;

		this.playButton.onClick += OnPlayButtonClick;
		this.backButton.onClick += this.OnBackButtonClick;
	}

	public override void SetMenuEnabled(bool isEnabled) {
		this.p1TeamButton.SetActive(isEnabled);
		this.p2TeamButton.SetActive(isEnabled);
		this.options.SetMenuEnabled(isEnabled);
		this.playButton.SetActive(isEnabled);
		this.backButton.SetActive(isEnabled);
		this.UpdateInputController(this.options.MatchMode);

		// The play button was just switched on with the rest. UpdateCanPlay hides it again unless
		// both sides have a team.
		if (isEnabled) {
			this.UpdateCanPlay();
		}
	}

	private void ShowControllerApplet(Action onDoneAction, Action onCancelAction) {
		// Passes 2 for P1_vs_P2 and 1 for P1_vs_CPU. A true result runs onDoneAction and a false
		// one runs onCancelAction. Either action may be null.
		int minimumGamepadCountToShowControllerApplet = this.options.MatchMode == QuickMatchMode.P1_vs_P2 ? 2 : 1;

		if (GUIManager.Instance.ShowControllerApplet(minimumGamepadCountToShowControllerApplet)) {
			if (onDoneAction != null) onDoneAction();
		} else {
			if (onCancelAction != null) onCancelAction();
		}
	}

	/// <summary>
	/// Sets the side labels and decides which controller drives each side's team button and picker.
	/// Only two-player gamepad play with more than one pad gives each side its own controller.
	/// Every other case shares GUIManager.inputController.
	/// </summary>
	private void UpdateInputController(QuickMatchMode matchMode) {
		if (matchMode == QuickMatchMode.P1_vs_P2) {
			if (GUIManager.Instance.IsCurrentInputModeGamePad) {
				// Exactly one pad means a shared controller. Any other pad count takes the branch
				// that reads inputControllerArray[0] and [1].
				if (GUIManager.Instance.NumGamepads == 1) {
					p1ControllerLabel.text = "P1 - " + LocalisationManager.Retrieve("gamepad").ToUpper();
					p2ControllerLabel.text = "P2 - " + LocalisationManager.Retrieve("gamepad").ToUpper();

					SetOneGamepadConfig();
				} else {
					p1ControllerLabel.text = "P1 - " + LocalisationManager.Retrieve("gamepad").ToUpper()+ " 1";
					p2ControllerLabel.text = "P2 - " + LocalisationManager.Retrieve("gamepad").ToUpper()+ " 2";

					SetTwoGamepadConfig();
				}

			} else { // is keyboard
				p1ControllerLabel.text = "P1 - " + LocalisationManager.Retrieve("mouse").ToUpper();
				p2ControllerLabel.text = "P2 - " + LocalisationManager.Retrieve("mouse").ToUpper();

				SetOneGamepadConfig();
			}
		} else if (matchMode == QuickMatchMode.P1_vs_CPU) {
			if (GUIManager.Instance.IsCurrentInputModeGamePad) {
				p1ControllerLabel.text =  "P1 - " + LocalisationManager.Retrieve("gamepad").ToUpper();
				p2ControllerLabel.text = "CPU";
			} else {
				p1ControllerLabel.text =  "P1 - " + LocalisationManager.Retrieve("mouse").ToUpper();
				p2ControllerLabel.text = "CPU";
			}

			this.SetOneGamepadConfig();
		}
	}

	/// <summary>
	/// Both sides share one controller, so the two team buttons get different button names (Button3
	/// for P1, Button4 for P2). This lets one pad reach either picker.
	/// </summary>
	private void SetOneGamepadConfig() {
		this.p1TeamButton.SetInputController(GUIManager.Instance.inputController);
		this.p2TeamButton.SetInputController(GUIManager.Instance.inputController);

		this.p1TeamButton.UpdateButtonName(InputController.ButtonName.Button3);
		this.p2TeamButton.UpdateButtonName(InputController.ButtonName.Button4);

		this.p1SelectTeam.SetInputController(GUIManager.Instance.inputController);
		this.p2SelectTeam.SetInputController(GUIManager.Instance.inputController);
	}

	/// <summary>
	/// Each side has its own pad here, so both team buttons can use the same Button4 name.
	/// </summary>
	private void SetTwoGamepadConfig() {
		this.p1TeamButton.SetInputController(GUIManager.Instance.inputControllerArray[0]);
		this.p2TeamButton.SetInputController(GUIManager.Instance.inputControllerArray[1]);

		this.p1TeamButton.UpdateButtonName(InputController.ButtonName.Button4);
		this.p2TeamButton.UpdateButtonName(InputController.ButtonName.Button4);

		this.p1SelectTeam.SetInputController(GUIManager.Instance.inputControllerArray[0]);
		this.p2SelectTeam.SetInputController(GUIManager.Instance.inputControllerArray[1]);
	}

	private void HandleOnMatchModeChanged(QuickMatchMode matchMode) {
		this.UpdateInputController(matchMode);
	}

	/// <summary>
	/// Restores the teams remembered for the new mode. Any string other than GameMode.SevenASide
	/// counts as eleven-a-side. For example, with a seven-a-side pick and nothing yet picked in
	/// eleven-a-side, switching resets both buttons and hides Play. Switching back restores both
	/// seven-a-side teams.
	/// </summary>
	private void HandleOnGameModeChanged(string gameMode) {
		if (gameMode == GameMode.SevenASide) {
			if (this.lastSevenASideP1TeamConfig == null) {
				this.p1TeamButton.ResetTeam();
			} else {
				this.p1TeamButton.UpdateTeamConfig(this.lastSevenASideP1TeamConfig);
			}

			if (this.lastSevenASideP2TeamConfig == null) {
				this.p2TeamButton.ResetTeam();
			} else {
				this.p2TeamButton.UpdateTeamConfig(this.lastSevenASideP2TeamConfig);
			}
		} else {
			if (this.lastElevenASideP1TeamConfig == null) {
				this.p1TeamButton.ResetTeam();
			} else {
				this.p1TeamButton.UpdateTeamConfig(this.lastElevenASideP1TeamConfig);
			}

			if (this.lastElevenASideP2TeamConfig == null) {
				this.p2TeamButton.ResetTeam();
			} else {
				this.p2TeamButton.UpdateTeamConfig(this.lastElevenASideP2TeamConfig);
			}
		}

		// ResetTeam or a restored team can change HasChosenTeam, so Play's visibility is checked
		// again.
		this.UpdateCanPlay();
	}

	/// <summary>
	/// The picker's handlers are added each time it opens and removed by whichever of
	/// onP1SelectTeamClick or OnP1SelectTeamClose runs. So each opening leaves no handler behind.
	/// </summary>
	private void onP1TeamButtonClick() {
		List<TeamConfig> teamList = TeamConfigDatabase.RetrieveTeamDataListByGameMode(this.options.Mode);

		this.SetMenuEnabled(false);
		this.p1SelectTeam.Show(teamList);
		// While the picker is open, GUIManager routes input to the controller the picker was given
		// in SetOneGamepadConfig or SetTwoGamepadConfig.
		GUIManager.Instance.SetInputController(p1SelectTeam.inputController);

		this.p1SelectTeam.onClick += this.onP1SelectTeamClick;
		this.p1SelectTeam.OnClose += this.OnP1SelectTeamClose;
	}

	private void onP2TeamButtonClick() {
		List<TeamConfig> teamList = TeamConfigDatabase.RetrieveTeamDataListByGameMode(this.options.Mode);

		this.SetMenuEnabled(false);
		this.p2SelectTeam.Show(teamList);
		GUIManager.Instance.SetInputController(p2SelectTeam.inputController);

		this.p2SelectTeam.onClick += this.onP2SelectTeamClick;
		this.p2SelectTeam.OnClose += this.OnP2SelectTeamClose;
	}

	/// <summary>
	/// The team is stored under the game mode selected at the moment of picking, ready for
	/// HandleOnGameModeChanged to restore it.
	/// </summary>
	private void onP1SelectTeamClick(TeamConfig teamConfig) {
		this.p1SelectTeam.onClick -= this.onP1SelectTeamClick;
		this.p1SelectTeam.OnClose -= this.OnP1SelectTeamClose;

		if (this.options.Mode == GameMode.SevenASide) {
			this.lastSevenASideP1TeamConfig = teamConfig;
		} else {
			this.lastElevenASideP1TeamConfig = teamConfig;
		}

		this.p1TeamButton.UpdateTeamConfig(teamConfig);
		this.p1TeamButton.SetActive(true);
		// Re-enabling the menu also runs UpdateCanPlay, so Play appears once both sides have a
		// team.
		this.SetMenuEnabled(true);
		GUIManager.Instance.SetInputController(p1SelectTeam.inputController);
	}

	private void onP2SelectTeamClick(TeamConfig teamConfig) {
		this.p2SelectTeam.onClick -= this.onP2SelectTeamClick;
		this.p2SelectTeam.OnClose -= this.OnP2SelectTeamClose;

		if (this.options.Mode == GameMode.SevenASide) {
			this.lastSevenASideP2TeamConfig = teamConfig;
		} else {
			this.lastElevenASideP2TeamConfig = teamConfig;
		}

		this.p2TeamButton.UpdateTeamConfig(teamConfig);
		this.p2TeamButton.SetActive(true);
		this.SetMenuEnabled(true);
		GUIManager.Instance.SetInputController(p1SelectTeam.inputController);
	}

	private void UpdateCanPlay() {
		playButton.SetActive(p1TeamButton.HasChosenTeam && p2TeamButton.HasChosenTeam);
	}

	private void OnP1SelectTeamClose() {
		this.p1SelectTeam.onClick -= this.onP1SelectTeamClick;
		this.p1SelectTeam.OnClose -= this.OnP1SelectTeamClose;

		this.SetMenuEnabled(true);
		GUIManager.Instance.SetInputController(p1SelectTeam.inputController);
	}

	private void OnP2SelectTeamClose() {
		this.p2SelectTeam.onClick -= this.onP2SelectTeamClick;
		this.p2SelectTeam.OnClose -= this.OnP2SelectTeamClose;

		this.SetMenuEnabled(true);
		GUIManager.Instance.SetInputController(p1SelectTeam.inputController);
	}

	/// <summary>
	/// Replaces MatchManager's current match with a new Match built from the current option values
	/// and team buttons. Every match has two halves.
	/// </summary>
	private void CreateMatchConfig() {
		MatchManager.instance.currentMatch = new Match();
		MatchManager.instance.currentMatch.matchConfig = new MatchConfig(this.options.Mode);
		MatchManager.instance.currentMatch.matchConfig.metaGameMode = MetaGameMode.QuickMatch;
		MatchManager.instance.currentMatch.matchConfig.numHalves = 2;
		MatchManager.instance.currentMatch.matchConfig.duration = this.options.Duration;
		MatchManager.instance.currentMatch.matchConfig.weather = this.options.Weather;
		MatchManager.instance.currentMatch.matchConfig.useExtraTime = this.options.UseExtraTime;
		MatchManager.instance.currentMatch.matchConfig.usePK = this.options.UsePK;
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig = this.p1TeamButton.teamConfig;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig = this.p2TeamButton.teamConfig;
		// The player names and levels are written onto the team configs after they are assigned
		// above. Each level is taken from that team's arcadeTeamLevel.
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.userName = LocalisationManager.Retrieve("player1");
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.userName = LocalisationManager.Retrieve("player2");
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.level = p1TeamButton.teamConfig.arcadeTeamLevel;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.level = p2TeamButton.teamConfig.arcadeTeamLevel;

		// P1 is always user-controlled. P2 is a user in P1_vs_P2 and AI in P1_vs_CPU.
		if (this.options.MatchMode == QuickMatchMode.P1_vs_P2) {
			MatchManager.instance.currentMatch.matchConfig.p1TeamControlerMode = TeamMode.User;
			MatchManager.instance.currentMatch.matchConfig.p2TeamControlerMode = TeamMode.User;
		} else if (this.options.MatchMode == QuickMatchMode.P1_vs_CPU) {
			MatchManager.instance.currentMatch.matchConfig.p1TeamControlerMode = TeamMode.User;
			MatchManager.instance.currentMatch.matchConfig.p2TeamControlerMode = TeamMode.AI;
		}
	}

	/// <summary>
	/// Disables the menu and sets startFromMenuId to "MainMenu" before the Game scene is loaded.
	/// </summary>
	void BeginMatch() {
		this.SetMenuEnabled(false);
		Singleton<App>.Instance.startFromMenuId = "MainMenu";
		Singleton<App>.Instance.LoadScene("Game");
	}

	private void OnPlayButtonClick() {
		this.CreateMatchConfig();
		this.BeginMatch();
	}

	private void OnBackButtonClick() {
		Singleton<App>.Instance.Back();
	}

	/// <summary>
	/// Re-runs the controller setup so the labels switch between the gamepad and mouse text when
	/// the input mode changes.
	/// </summary>
	protected override void HandleOnInputModeChange(InputMode inputMethod) {
		base.HandleOnInputModeChange(inputMethod);
		this.UpdateInputController(this.options.MatchMode);
	}
}
