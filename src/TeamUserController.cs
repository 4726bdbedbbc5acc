/*
 * Runs a human-controlled team's turn. A board cursor lets the user pick one of their own field
 * players, and that opens the action menu. Each menu choice is then passed to the base
 * controller's Perform or Cast methods. The action-menu listeners are added only when a player is
 * picked, and removed when the menu closes or is cancelled. Each new move shows the cursor again,
 * but in training matches a due tutorial is shown first instead. currentPlayer and lastAbility
 * carry state between moves for cursor placement and tutorial checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class TeamUserController : TeamController {

	private CheckMenu checkMenu = null;

	/// <summary>
	/// The cursor is created once per controller and only shown or hidden afterwards.
	/// </summary>
	private Cursor cursor = null;
	private Player tackler = null;
	private Player dribbler = null;
	private Player currentPlayer = null;

	/// <summary>
	/// Set by passes, tackles and cast abilities, but not by shots, dribbles or teleports. Only the
	/// tackle tutorial check reads it.
	/// </summary>
	private AbilityData lastAbility = null;

	public TeamUserController (Game game, Match match, GameCamera gameCamera, Board board, Ball ball, Team team, InputController inputController) : base (game, match, gameCamera, board, ball, team) {
		this.inputController = inputController;
		this.cursor = Singleton<EntityDatabase>.Instance.instantiateCursor ();

		// The cursor starts at square zero and hidden. ShowCursor moves it to a useful square
		// before it is seen.
		cursor.Init (this.board, this.team, SquareIndex.zero);
		cursor.gameObject.SetActive (false);
	}

	public override void SetActive (bool isActive) {
		if (isActive) {
			ShowCursor ();
		}
		else {
			HideCursor ();
		}
	}

	/// <summary>
	/// Every call here must be paired with RemoveActionMenuListeners; otherwise a later selection
	/// would add a second copy of each handler. HandleOnCursorClick adds the listeners, and both
	/// CloseActionMenu and cancelAction remove them.
	/// </summary>
	void AddActionMenuListeners() {
		this.game.actionMenu.onMove += MoveTo;
		this.game.actionMenu.OnTeleport += TeleportTo;
		this.game.actionMenu.onPass += HandleOnMenuPass;
		this.game.actionMenu.onShoot += HandleOnMenuShoot;
		this.game.actionMenu.OnTackle += HandleOnMenuTackle;
		this.game.actionMenu.OnDribble += HandleOnMenuDribble;
		this.game.actionMenu.OnAbility += HandleOnMenuAbility;
		this.game.actionMenu.OnCancel += this.cancelAction;
	}

	void RemoveActionMenuListeners() {
		this.game.actionMenu.onMove -= MoveTo;
		this.game.actionMenu.OnTeleport -= TeleportTo;
		this.game.actionMenu.onPass -= HandleOnMenuPass;
		this.game.actionMenu.onShoot -= HandleOnMenuShoot;
		this.game.actionMenu.OnTackle -= HandleOnMenuTackle;
		this.game.actionMenu.OnDribble -= HandleOnMenuDribble;
		this.game.actionMenu.OnAbility -= HandleOnMenuAbility;
		this.game.actionMenu.OnCancel -= this.cancelAction;
	}

	public override void StartTurn() {
		base.StartTurn ();
		// The turn's first move passes false, while HandleOnMoveEnded passes true.
		this.StartNextMove (false);
	}

	public override void StartNextMove (bool increaseActionNumber) {
		base.StartNextMove (increaseActionNumber);
		// In training matches the cursor appears only through CheckForMatchTutorial, which skips
		// it whenever a tutorial is shown.
		if (this.game.match.matchConfig.metaGameMode == MetaGameMode.TrainingMatch) {
			this.CheckForMatchTutorial ();
		}
		else {
			this.ShowCursor ();
		}
	}

	/// <summary>
	/// Tests the tutorials in a fixed priority order and shows at most one per call. Its saved flag
	/// is stored before it is shown, so it never repeats across sessions. While a tutorial shows,
	/// the cursor stays hidden.
	/// </summary>
	private void CheckForMatchTutorial() {
		bool hasShownTackleTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownTackleMatchTutorial);
		bool hasShownActionTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownActionMatchTutorial);
		bool hasShownStunnedTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownStunnedMatchTutorial);
		bool hasShownTiredTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownTiredMatchTutorial);
		bool hasShownCameraTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownCameraMatchTutorial);
		bool hasShownQuickSelectTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownQuickSelectionMatchTutorial);
		bool hasShownEndTurnTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownEndTurnMatchTutorial);
		bool hasShownRainyWeatherTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownRainyWeatherMatchTutorial);
		bool hasShownHotWeatherTutorial = UserDataStore.RetrieveValue<bool> (GameConfig.gameSaveId, UserDataIds.HasShownHotWeatherMatchTutorial);

		if (!hasShownTackleTutorial && this.lastAbility != null && this.lastAbility.type == AbilityType.Tackle ) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownTackleMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.Tackle);
		}
		else if (!hasShownStunnedTutorial && this.currentPlayer != null && this.currentPlayer.isStunned ) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownStunnedMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.Stunned);
		}
		else if (!hasShownTiredTutorial && this.currentPlayer != null && this.currentPlayer.IsTired ) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownTiredMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.Tired);
		}
		else if ( !hasShownActionTutorial && this.currentPlayer != null && this.currentPlayer.numMoves >= 1 ) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownActionMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.Action);
		}
		else if(!hasShownQuickSelectTutorial && this.numActionsInTurn >= 2 && GUIManager.Instance.IsCurrentInputModeGamePad) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownQuickSelectionMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.QuickSelection);
		}
		else if(!hasShownEndTurnTutorial && this.numActionsInTurn >= 3) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownEndTurnMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.EndTurn);
		}
		else if(!hasShownCameraTutorial && this.game.match.time <= this.match.matchConfig.duration - 3) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownCameraMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.Camera);
		}
		else if(!hasShownRainyWeatherTutorial && this.match.matchConfig.weather == Weather.Rainy && this.numActionsInTurn >= 2) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownRainyWeatherMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.RainyWeather);
		}
		else if(!hasShownHotWeatherTutorial && this.match.matchConfig.weather == Weather.Hot && this.numActionsInTurn >= 2) {
			UserDataStore.StoreValue (GameConfig.gameSaveId, UserDataIds.HasShownHotWeatherMatchTutorial, true);
			this.game.ShowMatchTutorial (MatchTutorialId.HotWeather);
		}
		else {
			this.ShowCursor ();
		}
	}

	public override void EndTurn() {
		base.EndTurn ();
		this.currentPlayer = null;
		this.HideCursor ();
	}

	/// <summary>
	/// Places the cursor in this order: on the selected player if there is one; else on this team's
	/// ball holder; else on the own field player closest to the opponent's ball holder; else on the
	/// one closest to the loose ball. Each call subscribes onClick, and HideCursor undoes it.
	/// </summary>
	private void ShowCursor() {
		
		this.cursor.gameObject.SetActive (true);
		this.cursor.onClick += HandleOnCursorClick;
		SquareIndex cursorIndex;
		if (this.currentPlayer == null) {
			if (this.team.hasTheBall) {
				cursorIndex = this.team.playerWithTheBall.index;  
			} 
			else if (this.team.opponentTeam.hasTheBall) {
				cursorIndex = this.board.RetrieveClosestPlayerToIndex (this.team.FieldPlayerList, this.team.opponentTeam.playerWithTheBall.index).index;
			} 
			else {
				cursorIndex = this.board.RetrieveClosestPlayerToIndex (this.team.FieldPlayerList, this.board.ball.Index).index;
			}
		} 
		else {
			cursorIndex = this.currentPlayer.index;
		}
		this.cursor.MoveTo (cursorIndex);

		// The camera follows the cursor only in auto mode.
		if (this.game.gameCamera.IsAuto) {
			this.game.gameCamera.MoveToIndex (cursorIndex);
		}

		this.game.SetEndTurnButtonActive (true);
	}

	private void HideCursor() {
		this.cursor.gameObject.SetActive (false);
		this.cursor.onClick -= HandleOnCursorClick;

		this.game.SetEndTurnButtonActive (false);
	}

	public void HandleOnCursorClick (SquareIndex index) {
		// currentPlayer is overwritten by whatever player was clicked, even when the selection is
		// then rejected.
		this.currentPlayer = this.board.RetrievePlayerOnSquare (index);
		if (this.currentPlayer != null) {

			// Check that player is player controlled and can perform action
			if ( this.team.isPlayerMine(this.currentPlayer) && (!this.currentPlayer.IsGK) && this.currentPlayer.CanPerformAction ){
				// The cursor is hidden before the menu opens, so cursor clicks are ignored while a
				// menu is up.
				this.HideCursor ();
				this.AddActionMenuListeners ();
				this.game.actionMenu.Show (this.currentPlayer);
				MessageBus.instance.dispatchOnPlayerAction (this.currentPlayer);
				Singleton<AudioManager>.Instance.PlaySFX (Singleton<AudioDatabase>.Instance.CursorMove);
			}
			else {
				Singleton<AudioManager>.Instance.PlaySFX (Singleton<AudioDatabase>.Instance.CursorError);
			}
		} 
		else {
			Singleton<AudioManager>.Instance.PlaySFX (Singleton<AudioDatabase>.Instance.CursorError);
		} 

	}

	void MoveTo (List<SquareIndex> indexList) {
		this.CloseActionMenu ();
		// A new MoveController is made for each move. Its end callback starts the next move with
		// the action count increased.
		MoveController moveController = new MoveController (this.gameCamera, this.match, this.currentPlayer, this.game.actionMenu, this.board);
		moveController.MoveTo (indexList, HandleOnMoveEnded, HandleOnMoveFoul);
	}

	void TeleportTo (AbilityData abilityData, SquareIndex squareIndex ) {
		this.CloseActionMenu ();
		// Teleport is always reported to analytics as a special ability, unlike passes or shots,
		// which are reported only when not basic.
		this.PerformTeleport (this.currentPlayer, abilityData, squareIndex, true);
		Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.UseSpecialAbility, "AbilityId", abilityData.id);
	}

	void HandleOnMoveEnded () {
		this.StartNextMove (true);
	}

	void HandleOnMenuPass( SquareIndex squareIndex ) {
		// The clicked square is ignored. DoPass is handed to the pass submenu as the callback that
		// receives the chosen PassData.
		this.game.actionMenu.actionPassMenu.Accept(DoPass);
	}

	void DoPass (PassData passData) {
		// The menu is closed and its listeners removed before the action runs, so no further menu
		// events reach this selection.
		this.CloseActionMenu ();
		this.lastAbility = passData.abilityData;
		PerformPass (passData);
		if (!passData.abilityData.IsBasic) {
			Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.UseSpecialAbility, "AbilityId", passData.abilityData.id);
		}
	}

	void HandleOnMenuShoot( SquareIndex squareIndex ) {
		this.game.actionMenu.actionShootMenu.Accept(doShoot);
	}

	void doShoot (ShootData shootData) {
		this.CloseActionMenu ();
		PerformShoot (shootData);
		if (!shootData.abilityData.IsBasic) {
			Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.UseSpecialAbility, "AbilityId", shootData.abilityData.id);
		}
	}

	/// <summary>
	/// Cast abilities always count as special for analytics.
	/// </summary>
	void HandleOnMenuAbility (CastAbilityData castAbilityData) {
		this.CloseActionMenu ();
		this.lastAbility = castAbilityData.abilityData;
		CastAbility (this.currentPlayer, castAbilityData);
		Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.UseSpecialAbility, "AbilityId", castAbilityData.abilityData.id);
	}

	void HandleOnMenuDribble(SquareIndex squareIndex) {
		this.game.actionMenu.actionDribbleMenu.Accept (this.DoDribble);
	}

	void DoDribble(DribbleData dribbleData) {
		this.CloseActionMenu ();
		PerformDribble (dribbleData);
		if (!dribbleData.dribbleAbilityData.IsBasic) {
			Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.UseSpecialAbility, "AbilityId", dribbleData.dribbleAbilityData.id);
		}
	}

	void HandleOnMenuTackle(SquareIndex squareIndex) {
		this.game.actionMenu.actionTackleMenu.Accept(this.DoTackle);
	}

	void DoTackle(TackleData tackleData) {
		this.CloseActionMenu ();
		this.lastAbility = tackleData.tackleAbilityData;
		PerformTackle (tackleData);
		if (!tackleData.tackleAbilityData.IsBasic) {
			Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.UseSpecialAbility, "AbilityId", tackleData.tackleAbilityData.id);
		}
	}

	void cancelAction() {
		// currentPlayer stays set, so the cursor reappears on the player whose menu was cancelled.
		this.currentPlayer.Idle ();
		this.ShowCursor ();
		this.RemoveActionMenuListeners ();
	}

	void CloseActionMenu() {
		this.game.actionMenu.HideMenu ();
		this.RemoveActionMenuListeners ();
	}
}
