/*
 * Drives the penalty-kick choice screen. Show fills both player panels and the localised
 * description, swaps the side and center images between dive and shot sprites, and hands the three
 * direction buttons and the options button to the input controller of whichever team is choosing.
 * Picking a direction raises OnSideSelected with Left, Center or Right. The options button hides
 * all four buttons and spawns a team menu; cancelling that menu destroys it and shows the buttons
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PKActionMenu : UIMenu
{
	public PadButton optionsButton;
	public Sprite sideDive;
	public Sprite centerDive;
	public Sprite sideShot;
	public Sprite centerShot;

	public PlayerAction p1Action;
	public PlayerAction p2Action;

	public PadButton leftButton;
	public PadButton centerButton;
	public PadButton rightButton;
	public Image[] centerImages;
	public Image[] sideImages;
	public Text descriptionLabel;

	private TeamMenu teamMenu;

	private Game game;

	public event Action<GoalSide> OnSideSelected;

	void OnEnable()
	{
		optionsButton.onClick += HandleOnTeamMenuButtonClicked;
	}

	void OnDisable()
	{
		optionsButton.onClick -= HandleOnTeamMenuButtonClicked;
	}

	public void Show(Game game, Player shooter, Player keeper, bool showDive)
	{
		this.game = game;

		optionsButton.SetText (LocalisationManager.Retrieve ("options").ToUpper ());
		p1Action.Init(shooter, "none", 0, false);
		p2Action.Init(keeper, "none", 0, false);
		string descriptionID = showDive ? "pkDiveDescription" : "pkShootDescription";
		string description = LocalisationManager.Retrieve(descriptionID);
		descriptionLabel.text = description.ToUpper();

		HandleOnInputModeChange (GUIManager.Instance.currentInputMode);

		leftButton.onClick += HandleOnLeftButtonClick;
		centerButton.onClick += HandleOnCenterButtonClick;
		rightButton.onClick += HandleOnRightButtonClick;

		for (int i = 0; i < centerImages.Length; i++)
		{
			centerImages[i].sprite = showDive ? centerDive : centerShot;
		}

		for (int i = 0; i < sideImages.Length; i++)
		{
			sideImages[i].sprite = showDive ? sideDive : sideShot;
		}

		// The keeper's team controls the menu when a dive is being chosen; otherwise the shooter's
		// team picks the shot.
		SetInputController (showDive ? keeper.team.teamController.inputController : shooter.team.teamController.inputController);
	}

	public override void SetInputController (InputController inputController)
	{
		optionsButton.SetInputController (inputController);
		leftButton.SetInputController (inputController);
		centerButton.SetInputController (inputController);
		rightButton.SetInputController (inputController);

		// GUIManager also receives the controller, so it tracks the same input as the four
		// buttons.
		GUIManager.Instance.SetInputController (inputController);
	}

	private void HandleOnLeftButtonClick()
	{
		if (OnSideSelected != null)
		{
			OnSideSelected(GoalSide.Left);
		}
	}

	private void HandleOnCenterButtonClick()
	{
		if (OnSideSelected != null)
		{
			OnSideSelected(GoalSide.Center);
		}
	}

	private void HandleOnRightButtonClick()
	{
		if (OnSideSelected != null)
		{
			OnSideSelected(GoalSide.Right);
		}
	}

	private void HandleOnTeamMenuButtonClicked()
	{
		optionsButton.SetActive(false);
		leftButton.SetActive(false);
		centerButton.SetActive(false);
		rightButton.SetActive (false);

		// Reads game.match.currentTeam, so Show must already have stored game before the options
		// button is pressed.
		teamMenu = Instantiate (Singleton<GameUIMenuDatabase>.Instance.teamMenuPrefab).GetComponent<TeamMenu>();
		teamMenu.Init (game, game.match.currentTeam.teamController, false);
		teamMenu.OnCancel += HandleOnTeamMenuCancel;
	}

	private void HandleOnTeamMenuCancel()
	{
		// Unsubscribes before destroying the team menu so the handler is not left attached to a
		// destroyed object. The four buttons hidden when the menu opened are then re-enabled.
		teamMenu.OnCancel -= HandleOnTeamMenuCancel;
		Destroy(teamMenu.gameObject);
		optionsButton.SetActive(true);
		leftButton.SetActive(true);
		centerButton.SetActive(true);
		rightButton.SetActive (true);
	}
}
