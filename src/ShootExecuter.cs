/*
 * Resolves a keeper's response to a shot. CheckForSave opens the auto-catch menu; its result goes
 * straight to a new SaveController for basic abilities, or first through an ability overlay and a
 * save scene overlay. SavePK skips the menu, using the "save" ability with success set to true.
 * shootData and currentSaveResult hold state between these callbacks, so a new shot overwrites
 * them.
 */
using System;

public class ShootExecuter {

	public event Action OnMenuShow;

	private GameScene game;
	private Board board;
	private ShootData shootData;
	private Action<TackleResult> onEndAction;
	private SaveResult currentSaveResult;
	
	public ShootExecuter (GameScene game, Board board) {
		this.game = game;
		this.board = board;
	}

	public void CheckForSave (ShootData shootData) {
		this.shootData = shootData;

		// Abilities are offered only when the keeper's team is human and the shooter's team is AI;
		// an AI keeper never gets them.
		if (shootData.keeper.team.isAI) {
			OpenSaveActionMenu(false);
		} else {
			OpenSaveActionMenu(shootData.shooter.team.isAI);
		}
	}

	public void SavePK (ShootData shootData) {
		this.shootData = shootData;

		AbilityData saveAbilityData = AbilityDatabase.RetrieveAbilityData("save");
		ActionMenuRandomParamValue saveRandom = new ActionMenuRandomParamValue(10, shootData.keeper.team);

		currentSaveResult = new SaveResult(saveAbilityData, saveRandom, true);
		OnSaveSceneOverlayEndAction();
	}

	private void OpenSaveActionMenu (bool showAbilities) {
		game.actionMenu.actionAutoCatchMenu.OnSave += HandleOnActionMenuComplete;
		game.actionMenu.ShowAutoCatchMenu(shootData.keeper, shootData.shooter, showAbilities);

		if (OnMenuShow != null) {
			OnMenuShow();
		}
	}

	private void HandleOnActionMenuComplete (SaveResult saveResult) {
		// Unsubscribing here keeps a later shot from running this handler twice.
		game.actionMenu.actionAutoCatchMenu.OnSave -= HandleOnActionMenuComplete;
		game.actionMenu.HideAutoCatchMenu();

		this.currentSaveResult = saveResult;
		// A basic save skips both overlays and goes straight to the SaveController.
		if (saveResult.saveAbility.IsBasic) {
			OnSaveSceneOverlayEndAction();
		} else {
			AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(GameUIMenuDatabase.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
			abilityOverlay.Init(board.gameCamera, shootData.keeper.team, shootData.keeper, saveResult.saveAbility.name, OnSaveAbilityOverlayEnd);
		}
	}

	private void OnSaveAbilityOverlayEnd () {
		SaveSceneOverlay saveSceneOverlay = UnityEngine.Object.Instantiate(GameUIMenuDatabase.Instance.saveSceneOverlayPrefab).GetComponent<SaveSceneOverlay>();
		saveSceneOverlay.Init(currentSaveResult.saveAbility, board.ball.currentAbility, game.match.matchConfig.gameMode, shootData.keeper, currentSaveResult.success, OnSaveSceneOverlayEndAction);
	}

	private void OnSaveSceneOverlayEndAction () {
		SaveController saveController = new SaveController(game, board, shootData.keeper, shootData.shooter);
		saveController.Save(shootData.shootToIndex, shootData, currentSaveResult);
	}
}

/// <summary>
/// Holds the chosen save ability, its random parameter value and whether the save succeeds. Only
/// saveAbility can be changed after construction.
/// </summary>
public class SaveResult {
	public AbilityData saveAbility;

	public SaveResult (AbilityData saveAbility, ActionMenuRandomParamValue saveRandomValue, bool success) {
		this.saveAbility = saveAbility;
		this.saveRandomValue = saveRandomValue;
		this.success = success;
	}

	public ActionMenuRandomParamValue saveRandomValue {
		get;
		private set;
	}

	public bool success {
		get;
		private set;
	}
}
