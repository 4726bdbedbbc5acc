/*
 * In-match action menu for one player. Init wires the action buttons to sub-menus or cursors and
 * turns each sub-menu's accept into a public event carrying the chosen square or ability data.
 * Show enables only the actions the player can take, and opens a no-action cursor when none are
 * available. HideSubMenus is the shared reset before anything new opens: it removes the current
 * cursor or arrow, hides every sub-menu and clears the board's highlighted squares. Separate show
 * and hide pairs run the automatic catch and block prompts with all buttons disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerActionMenu : UIMenu {

	public PadButton moveButton;
	public PadButton passButton;
	public PadButton shootButton;
	public PadButton tackleButton;
	public PadButton dribbleButton;
	public PadButton abilityButton;
	public PadButton cancelButton;

	public GameObject moveArrowPrefab;
	public GameObject teleportCursorPrefab;
	public GameObject noActionCursorPrefab;

	public PlayerActionStatus playerActionStatus;

	public ActionPassMenu actionPassMenu;
	public ActionShootMenu actionShootMenu;
	public ActionTackleMenu actionTackleMenu;
	public ActionDribbleMenu actionDribbleMenu;
	public ActionAbilitiesMenu actionAbilitiesMenu;
	public ActionAutoCatchMenu actionAutoCatchMenu;
	public ActionAutoBlockMenu actionAutoBlockMenu;

	public event Action<List<SquareIndex>> onMove;
	public event Action<AbilityData, SquareIndex> OnTeleport;
	public event Action<SquareIndex> onPass;
	public event Action<SquareIndex> onShoot;
	public event Action<SquareIndex> OnTackle;
	public event Action<SquareIndex> OnDribble;
	public event Action<CastAbilityData> OnAbility;
	public event Action OnCancel;

	private Board board;
	private Player player;
	/// <summary>
	/// The one cursor or arrow open now, whether move arrow, teleport cursor or no-action cursor;
	/// HideSubMenus removes it.
	/// </summary>
	private BaseArrow moveArrow;

	public void Init(ScorecardBase scorecard, Board board) {
		// Init must run before Show, because sub-menus and cursors are shown against this board.
		this.board = board;

		moveButton.onClick += ShowMoveMenu;
		passButton.onClick += () => ShowSubMenu(actionPassMenu.Show);
		shootButton.onClick += () => ShowSubMenu(actionShootMenu.Show);
		tackleButton.onClick += () => ShowSubMenu(actionTackleMenu.Show);
		dribbleButton.onClick += () => ShowSubMenu(actionDribbleMenu.Show);
		abilityButton.onClick += () => ShowSubMenu(actionAbilitiesMenu.Show);
		cancelButton.onClick += Cancel;

		actionPassMenu.OnAccept += index => Dispatch(onPass, index);
		actionShootMenu.OnAccept += index => Dispatch(onShoot, index);
		actionTackleMenu.OnAccept += index => Dispatch(OnTackle, index);
		actionDribbleMenu.OnAccept += index => Dispatch(OnDribble, index);
		actionAbilitiesMenu.OnAccept += castAbilityData => { if (OnAbility != null) OnAbility(castAbilityData); };

		// Sub-menu cancels close only the sub-menu and leave the action menu open.
		actionPassMenu.OnCancel += HandleOnSubMenuCancel;
		actionShootMenu.OnCancel += HandleOnSubMenuCancel;
		actionTackleMenu.OnCancel += HandleOnSubMenuCancel;
		actionDribbleMenu.OnCancel += HandleOnSubMenuCancel;
		actionAbilitiesMenu.OnCancel += HandleOnSubMenuCancel;

		// The menu starts hidden until Show is called.
		HideMenu();
	}

	public void Show(Player player) {
		this.player = player;
		SetMenuActive(true);
		// Clears whatever was left open before the buttons are set up for this player.
		HideSubMenus();

		moveButton.SetActive(player.CanMove);
		passButton.SetActive(player.CanPass);
		shootButton.SetActive(player.CanShoot);
		tackleButton.SetActive(player.CanTackle);
		dribbleButton.SetActive(player.CanDribble);
		abilityButton.SetActive(player.CanUseAbility);
		EnableCancel(true);
		playerActionStatus.Init(player.playerConfig.playerCondition);

		// A player who can neither move, pass, shoot, tackle, dribble nor use an ability gets the
		// no-action cursor, whose cancel closes the whole menu.
		if (!new[] { moveButton, passButton, shootButton, tackleButton, dribbleButton, abilityButton }.Any(button => button.isActive)) {
			ShowNoActionCursor();
		}
	}

	/// <summary>
	/// Opens the menu straight into the pass sub-menu for this player.
	/// </summary>
	public void ShowPassMenu(Player player) {
		Show(player);
		ShowSubMenu(actionPassMenu.Show);
	}

	public void HidePassMenu() {
		HideMenu();
	}

	public void HideMenu() {
		HideSubMenus();
		SetMenuActive(false);
	}

	public void DisableAllButtons() {
		moveButton.SetActive(false);
		passButton.SetActive(false);
		shootButton.SetActive(false);
		tackleButton.SetActive(false);
		dribbleButton.SetActive(false);
		abilityButton.SetActive(false);
		cancelButton.SetActive(false);
	}

	public void EnableCancel(bool isEnabled) {
		cancelButton.SetActive(isEnabled);
	}

	public void ShowAutoCatchMenu(Player keeper, Player shooter, bool showAbilities) {
		SetMenuActive(true);
		// Cancel is disabled too, which also makes HandleOnSubMenuCancel ignore sub-menu cancels
		// while the prompt is up.
		DisableAllButtons();
		playerActionStatus.ShowEmpty();
		actionAutoCatchMenu.Show(board, keeper, shooter, showAbilities);
	}

	public void HideAutoCatchMenu() {
		actionAutoCatchMenu.Hide();
		SetMenuActive(false);
	}

	public void ShowAutoBlockMenu(Player blocker, Player kicker) {
		SetMenuActive(true);
		DisableAllButtons();
		playerActionStatus.ShowEmpty();
		actionAutoBlockMenu.Show(board, blocker, kicker);
	}

	public void HideAutoBlockMenu() {
		actionAutoBlockMenu.Hide();
		SetMenuActive(false);
	}

	private void ShowMoveMenu() {
		HideSubMenus();

		// A ball carrier who can teleport gets a teleport cursor reaching the normal move range
		// plus the ability's power, so 3 squares and power 2 give 5; anyone else gets a plain move
		// arrow.
		if (player.hasTheBall && player.CanTeleport) {
			AbilityData teleportAbility = AbilityDatabase.RetrieveAbilityData("teleport");
			TeleportCursor teleportCursor = Instantiate(teleportCursorPrefab).GetComponent<TeleportCursor>();
			teleportCursor.OnClick = index => { if (OnTeleport != null) OnTeleport(teleportAbility, index); };
			teleportCursor.OnCancel = HandleOnSubMenuCancel;
			teleportCursor.Init(board, player, player.MoveNumSquares + teleportAbility.power);
			moveArrow = teleportCursor;
		} else {
			MoveArrow arrow = Instantiate(moveArrowPrefab).GetComponent<MoveArrow>();
			arrow.onClick += indexList => { if (onMove != null) onMove(indexList); };
			arrow.onCancel += HandleOnSubMenuCancel;
			arrow.Init(board, player, player.MoveNumSquares);
			moveArrow = arrow;
		}
	}

	private void ShowNoActionCursor() {
		NoActionCursor noActionCursor = Instantiate(noActionCursorPrefab).GetComponent<NoActionCursor>();
		noActionCursor.OnCancel += Cancel;
		noActionCursor.Init(board, player);
		moveArrow = noActionCursor;
	}

	/// <summary>
	/// Takes the sub-menu's own Show method, so every action button resets and then opens its
	/// sub-menu the same way.
	/// </summary>
	private void ShowSubMenu(Action<Board, Player> showSubMenu) {
		HideSubMenus();
		showSubMenu(board, player);
	}

	private void HideSubMenus() {
		if (moveArrow != null) {
			moveArrow.RemoveArrow();
			moveArrow = null;
		}
		actionPassMenu.Hide();
		actionShootMenu.Hide();
		actionTackleMenu.Hide();
		actionDribbleMenu.Hide();
		actionAbilitiesMenu.Hide();
		board.ClearActiveIndexList();
	}

	/// <summary>
	/// A sub-menu cancel works only while the cancel button is active; otherwise everything stays
	/// as it is.
	/// </summary>
	private void HandleOnSubMenuCancel() {
		if (cancelButton.isActive) {
			HideSubMenus();
		}
	}

	/// <summary>
	/// Closes everything, then raises OnCancel.
	/// </summary>
	private void Cancel() {
		HideMenu();
		if (OnCancel != null) {
			OnCancel();
		}
	}

	/// <summary>
	/// Shared null check for the events that carry a square.
	/// </summary>
	private void Dispatch(Action<SquareIndex> action, SquareIndex index) {
		if (action != null) {
			action(index);
		}
	}
}
