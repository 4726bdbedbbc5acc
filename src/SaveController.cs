using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Takes care of what happens when a save happens. Can be Auto or Human controlled.
/// </summary>
public class SaveController
{
	/// <summary>
	/// The on save end action.
	/// </summary>
	private Action<bool> OnSaveEndAction;
	
	/// <summary>
	/// The game.
	/// </summary>
	private GameScene game;
	
	/// <summary>
	/// The board.
	/// </summary>
	private Board board;
	
	/// <summary>
	/// The keeper.
	/// </summary>
	private Player keeper;
	
	/// <summary>
	/// The shooter.
	/// </summary>
	private Player shooter;
	
	/// <summary>
	/// The shoot index.
	/// The index in which the ball is going to end up.
	/// </summary> 
	private SquareIndex shootIndex;
	
	/// <summary>
	/// Both fields are set by Save before any other method reads them.
	/// </summary>
	private ShootData shootData;
	private SaveResult saveResult;
	
	/// <summary>
	/// The initinal index.
	/// Where the keeper was before this save.
	/// </summary>
	private SquareIndex initialIndex;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="SaveController"/> class.
	/// </summary>
	/// <param name="game">Game.</param>
	/// <param name="board">Board.</param>
	/// <param name="keeper">Keeper.</param>
	/// <param name="shooter">Shooter.</param>
	public SaveController (GameScene game, Board board, Player keeper, Player shooter) {
		this.game = game;
		this.board = board;
		this.keeper = keeper;
		this.shooter = shooter;
	}
	
	/// <summary>
	/// Save the specified shootIndex, shootData and saveResult.
	/// </summary>
	/// <param name="shootIndex">Shoot index.</param>
	/// <param name="shootData">Shoot data.</param>
	/// <param name="saveResult">Save result.</param>
	public void Save (SquareIndex shootIndex, ShootData shootData, SaveResult saveResult) {
		// Captured before any dash. It is needed to send the keeper back and to work out which
		// side the ball went.
		initialIndex = keeper.index;
		this.shootIndex = shootIndex;
		this.shootData = shootData;
		this.saveResult = saveResult;
		
		DoSave();
	}
	
	/// <summary>
	/// Tries to save a shot.
	/// </summary>
	private void DoSave () {
		// A penalty dashes to the pre-chosen save square. A shot along the keeper's own row is met
		// without moving. Any other shot makes the keeper dash to where it is heading.
		if(shootData.isPK) {
			//move keeper left or right
			Dash(shootData.savePKToIndex);
		} else if(shootIndex.y == initialIndex.y) {
			//shoot on goal. Stop the ball at player.
			SaveShot();
		} else {
			//move player to where ball is heading.
			Dash(shootIndex);
		}
	}
	
	/// <summary>
	/// Dash to the specified index.
	/// </summary>
	/// <param name="index">Index.</param>
	private void Dash (SquareIndex index) {
		InflictedStatusResult inflictedStatusResult = new InflictedStatusResult();
		// The dash starts from the square the ball was kicked from and carries a fresh, empty
		// status result.
		keeper.DashTo(board.ball.kickedFromIndex, index, true, inflictedStatusResult, HandleOnGKDashComplete);
	}
	
	/// <summary>
	/// Raises the on gkd ash complete event.
	/// </summary>
	/// <param name="kickedFromIndex">Kicked from index.</param>
	/// <param name="success">If set to <c>true</c> success.</param>
	private void HandleOnGKDashComplete (SquareIndex kickedFromIndex, bool success, InflictedStatusResult inflictedStatusResult) {
		// After the dash, a penalty is decided by squares. Any other shot is decided by the
		// precomputed saveResult.
		if(shootData.isPK) {
			SavePKShot();
		} else {
			SaveShot();
		}
	}
	
	/// <summary>
	/// Save Shot.
	/// </summary>
	private void SaveShot () {
		string powerText = LocalisationManager.Retrieve("savePower").ToUpper();
		PlayerActionPowerItem powerItem = game.scorecardBase.RetrieveTeamPowerItem(keeper.team);
		
		// The save power readout is shown only for shots that are not penalties.
		powerItem.Show(saveResult.saveRandomValue.randomValue, powerText, saveResult.saveAbility.name);
		if(saveResult.success) {
			onGKCatchWinSceneComplete();
		} else {
			onGKCatchLoseSceneComplete();
		}
	}
	
	/// <summary>
	/// Save a PK shot.
	/// </summary>
	private void SavePKShot () {
		// A penalty is saved only when the keeper dashed to the exact square the shot is aimed at.
		if(shootData.savePKToIndex == shootIndex) {
			onGKCatchWinSceneComplete();
		} else {
			onGKCatchLoseSceneComplete();
		}
	}
	
	private void onGKCatchLoseSceneComplete() {
		// On a missed penalty the goal flow starts at once, with no catch animation. The keeper
		// walks back after a one-second delay.
		if(shootData.isPK) {
			keeper.Idle();
			Singleton<CustomMonoBehaviour>.Instance.StartCoroutine(MoveGKBack());
			
			HandleOnPlayerCatchEndFailed();
		} else {
			keeper.Save(saveResult);
			board.ball.Save();
			// On other shots the goal flow waits until the keeper's catch animation has finished.
			keeper.onCatchEnded += HandleOnPlayerCatchEndFailed;
		}
	}
	
	private void onGKCatchWinSceneComplete() {
		// The ability effects run as separate coroutines, alongside the normal catch below.
		if(saveResult.saveAbility.id == "holySave") {
			Singleton<CustomMonoBehaviour>.Instance.StartCoroutine(HolySaveCoroutine());
		} else if(saveResult.saveAbility.id == "thunderSave") {
			Singleton<CustomMonoBehaviour>.Instance.StartCoroutine(ThunderSaveCoroutine());
		}
		
		keeper.Save (saveResult);
		board.ball.Save();
		keeper.onCatchEnded += HandleOnPlayerCatchEndSucceeded;
	}
	
	/// <summary>
	/// Called when when the player has caught the ball.
	/// showed that this shot wasn't a succes.
	/// </summary>
	private void HandleOnPlayerCatchEndFailed () {
		keeper.onCatchEnded -= HandleOnPlayerCatchEndFailed;
		
		GoalSide saveSide = RetrieveGoalSaveSide();

		// A rebound off the post is possible only for a non-penalty, off-centre shot that the
		// board reports as hitting the post. Otherwise it is a goal and the shooter is rewarded.
		if(!shootData.isPK && saveSide != GoalSide.Center && board.HasBallHitPost(shooter.team.isAI)) {
			//keeper has failed to save the ball but using his ability he has pushed the ball off the side of the goal post.
			bool isLow = board.IsIndexLowerPost(shootIndex);
			board.StartHitPostAnimation(shooter.team.opponentTeam.isTeamOnLeft, isLow, board.ball.transform, HandleOnBallHitPost);
		} else {
			board.StartGoalAnimation(shooter.team.opponentTeam.isTeamOnLeft, board.ball.transform, saveSide, HandleOnGoal);
			
			shooter.playerConfig.playerCondition.AddExp(shooter.team.teamConfig, ExpValues.Shot, shooter.team.opponentTeam.teamConfig.level);
			shooter.playerConfig.playerCondition.AddTp(TpValues.Shot);
		}
		
		// The keeper pays for the save ability on both branches, even though the shot went past.
		keeper.ApplyAbilityCost(saveResult.saveAbility);
	}
	
	/// <summary>
	/// Retrieves which side of the goal the gk saved the ball to.
	/// </summary>
	/// <returns>The goal save side.</returns>
	private GoalSide RetrieveGoalSaveSide () {
		// Sides are mirrored by which end the keeper defends. With the keeper at y = 3 and the
		// shot at y = 1, a left-side keeper gives Right and a right-side keeper gives Left.
		if(initialIndex.y == shootIndex.y) {
			return GoalSide.Center;
		}
		
		if(keeper.team.isTeamOnLeft) {
			//goal is on right
			if(shootIndex.y < initialIndex.y) {
				return GoalSide.Right;
			} else {
				return GoalSide.Left;
			}
		} else {
			//goal is on left
			if(shootIndex.y > initialIndex.y) {
				return GoalSide.Right;
			} else {
				return GoalSide.Left;
			}
		}
	}
	
	/// <summary>
	/// Handles the on goal.
	/// </summary>
	private void HandleOnGoal () {
		board.ball.DoGoal();
	}
	
	/// <summary>
	/// Handles the on ball hit post.
	/// </summary>
	private void HandleOnBallHitPost () {
		BallHitPostSceneOverlay ballHitPostSceneOverlay = GameObject.Instantiate(Singleton<GameUIMenuDatabase>.Instance.ballHitPostSceneOverlayPrefab).GetComponent<BallHitPostSceneOverlay>();
		ballHitPostSceneOverlay.Init(game.match.matchConfig.gameMode, shooter.team.isTeamOnLeft, OnBallHitSceneCompleted);
	}
	
	/// <summary>
	/// Called when ball hit scene has completed.
	/// </summary>
	private void OnBallHitSceneCompleted () {
		
		// The keeper is sent back to the starting square before clearing the ball.
		keeper.Move(new List<SquareIndex> { initialIndex }, false);
		SquareIndex clearIndex = board.RetrieveRandomSaveIndex(shooter.index, keeper.team.isTeamOnLeft);
		board.ball.ShootClear(keeper, keeper.index, clearIndex);
	}
	
	/// <summary>
	/// Move the GK back to his original spot after a short delay.
	/// </summary>
	/// <returns>The GK back.</returns>
	private IEnumerator MoveGKBack () {
		// The delay lets the failed dive finish before the keeper walks back.
		yield return new WaitForSeconds(1);
		
		List<SquareIndex> moveToIndexList = new List<SquareIndex>();
		moveToIndexList.Add(initialIndex);
		keeper.Move(moveToIndexList, false);
	}
	
	/// <summary>
	/// Raises the on player catch end succeded event.
	/// </summary>
	private void HandleOnPlayerCatchEndSucceeded () {
		keeper.onCatchEnded -= HandleOnPlayerCatchEndSucceeded;

		keeper.Idle();
		
		// The keeper walks back only if the save was made off the starting row.
		if(shootIndex.y != initialIndex.y) {
			List<SquareIndex> moveToIndexList = new List<SquareIndex>();
			moveToIndexList.Add(initialIndex);
			keeper.Move(moveToIndexList, false);

		}
		
		SquareIndex clearIndex = RetrieveClearIndex();
		board.ball.ShootClear(keeper, keeper.index, clearIndex);
		keeper.ApplyAbilityCost(saveResult.saveAbility);
		
		keeper.playerConfig.playerCondition.AddExp(keeper.team.teamConfig, ExpValues.Save, keeper.team.opponentTeam.teamConfig.level);
		keeper.playerConfig.playerCondition.AddTp(TpValues.Save);
		
	}
	
	/// <summary>
	/// Retrieves the index of the clear.
	/// Depends on ability.
		/// Some abilities clear to open wings etc and some only clear to defensive half.
	/// </summary>
	/// <returns>The clear index.</returns>
	private SquareIndex RetrieveClearIndex () {
		// A secure save clears to a random teammate on the keeper's half who can receive a pass.
		// Players who cannot are removed, so the loop always ends. If none qualifies, it falls
		// back to a random save square.
		if(saveResult.saveAbility.id == "secureSave") {
			List<Player> validClearPlayers = board.RetrievePlayerListOnFieldSide(keeper.team.isTeamOnLeft, keeper.team);
			
			while(validClearPlayers.Count > 0) {
				int randomIndex = UnityEngine.Random.Range(0, validClearPlayers.Count);
				Player clearPlayer = validClearPlayers[randomIndex];
				
				if(clearPlayer.CanReceivePass) {
					return clearPlayer.index;
				} else {
					validClearPlayers.Remove(clearPlayer);
				}
			}
		} 
		
		return board.RetrieveRandomSaveIndex(shooter.index, keeper.team.isTeamOnLeft);
	}
	
	/// <summary>
	/// Holies the save coroutine.
	/// </summary>
	/// <returns>The save coroutine.</returns>
	private IEnumerator HolySaveCoroutine () {
		// Gives Regen to at most one random teammate on the keeper's half who lacks it. Nothing
		// happens if all of them already have it.
		List<Player> playerList = board.RetrievePlayerListOnFieldSide(keeper.team.isTeamOnLeft, keeper.team);
		
		while(playerList.Count > 0) {
			int randomIndex = UnityEngine.Random.Range(0, playerList.Count);
			Player player = playerList[randomIndex];
			
			if(!player.HasStatus(StatusEffect.Regen)) {
				if(board.gameCamera.IsAuto || player.team.isAI) {
					board.gameCamera.MoveToIndex(player.index);
				}
				// The one-second pause lets the camera reach the player before the effect appears.
				yield return new WaitForSeconds(1);
				GameObject healFX = GameObject.Instantiate(Singleton<EntityDatabase>.Instance.healFXPrefab);
				healFX.transform.position = player.transform.position;
				player.SetStatus(StatusEffect.Regen);
				break;
			}
			playerList.Remove(player);
		}   
	}
	
	/// <summary>
	/// Thunders the save coroutine.
	/// </summary>
	/// <returns>The save coroutine.</returns>
	private IEnumerator ThunderSaveCoroutine () {
		// The flash plays between two half-second pauses.
		yield return new WaitForSeconds(0.5f);
		board.gameCamera.PlayFlashAnimation();
		yield return new WaitForSeconds(0.5f);
		
		// Checks opponents on the keeper's half in random order. The first whose paralysis roll
		// succeeds is paralysed, and at most one is affected.
		List<Player> playerList = board.RetrievePlayerListOnFieldSide(keeper.team.isTeamOnLeft, keeper.team.opponentTeam);
		
		while(playerList.Count > 0) {
			int randomIndex = UnityEngine.Random.Range(0, playerList.Count);
			Player player = playerList[randomIndex];
			
			InflictedStatusResult inflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(StatusEffect.Paralysis, player);
			
			if(inflictedStatusResult.hasInflictedStatus) {
				if(board.gameCamera.IsAuto || player.team.isAI) {
					board.gameCamera.MoveToIndex(player.index);
				}
				yield return new WaitForSeconds(1);
				GameObject lightingFX = GameObject.Instantiate(Singleton<EntityDatabase>.Instance.lightingFXPrefab);
				lightingFX.transform.position = board.IndexToWorld(player.index);
				player.InflictStatus(StatusEffect.Paralysis, inflictedStatusResult);
				break;
			}
			playerList.Remove(player);
		} 
	}
}
