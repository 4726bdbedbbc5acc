using System;
using System.Collections.Generic;

/// <summary>
/// Controls what happens when a player moves.
/// </summary>
public class MoveController
{
	/// <summary>
	/// Action to invoke when the move has finished
	/// </summary>
	private Action onMoveEndAction;
	 
	/// <summary>
	/// The on foul action.
	/// </summary> 
	private Action<TackleResult> onFoulAction;
	
	/// <summary>
	/// The game camera.
	/// </summary>
	private GameCamera gameCamera;
	
	/// <summary>
	/// The match.
	/// </summary>
	private Match match;
	
	/// <summary>
	/// The dribbler.
	/// </summary>
	private Player dribbler;
	
	/// <summary>
	/// The number indexes.
	/// All the indexes passed to MoveTo.
	/// </summary>
	private int numIndexes;
	
	/// <summary>
	/// The tackle executer.
	/// </summary>
	private AutoTackleExecuter tackleExecuter;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MoveController"/> class.
	/// </summary>
	/// <param name="gameCamera">Game camera.</param>
	/// <param name="match">Match.</param>
	/// <param name="dribbler">Dribbler.</param>
	/// <param name="actionMenu">Action menu.</param>
	/// <param name="board">The board.</param>
	public MoveController (GameCamera gameCamera, Match match, Player dribbler, PlayerActionMenu actionMenu, Board board) {
		this.gameCamera = gameCamera;
		this.match = match;
		this.dribbler = dribbler;
		tackleExecuter = new AutoTackleExecuter(actionMenu, match, board);
	}
	
	/// <summary>
	/// move to the specified indexList, onMoveEndAction and onFoulAction.
	/// </summary>
	/// <param name="indexList">Index list.</param>
	/// <param name="onMoveEndAction">On move end action.</param>
	/// <param name="onFoulAction">On foul action.</param>
	public void MoveTo (List<SquareIndex> indexList, Action onMoveEndAction, Action<TackleResult> onFoulAction) { 
		
		this.onMoveEndAction = onMoveEndAction;
		this.onFoulAction = onFoulAction;
		
		// The move cost is based on every index handed in. When a tackle stops the move early,
		// this full count is still charged.
		numIndexes = indexList.Count;
		
		dribbler.Move(indexList, true);
		dribbler.OnMoveEnded += HandleOnPlayerMoveEnded;
		dribbler.onDribble += HandleOnPlayerDribble;
		
		//NOTE: Need to ignore offsets as we want the camera to stop on the actual index, not the offset index!
		if(gameCamera.IsAuto || dribbler.team.isAI) {
			// The camera goes to the final square. An empty indexList would throw here.
			gameCamera.MoveToIndex(indexList[indexList.Count - 1]);
		}
	}
	
	/// <summary>
	/// Handles the on player move ended.
	/// </summary>
	private void HandleOnPlayerMoveEnded () {
		// Both handlers are detached so this controller reacts to no later move by the same
		// player.
		dribbler.OnMoveEnded -= HandleOnPlayerMoveEnded;
		dribbler.onDribble -= HandleOnPlayerDribble;
		
		dribbler.ApplyMoveCost(numIndexes, match.matchConfig);
		// Each completed MoveTo uses up one of the player's moves.
		dribbler.UpdateNumMoves(dribbler.numMoves - 1);
		
		if(onMoveEndAction != null) {
			onMoveEndAction();
		} 
	}
	
	/// <summary>
	/// Handles the on player dribble.
	/// </summary>
	private void HandleOnPlayerDribble () {
		// Every dribble step during the move gives nearby opponents a chance to tackle.
		tackleExecuter.CheckForTackle(dribbler, OnDribbleEnd);
	}
	
	/// <summary>
	/// Called when the dribble has ended.
	/// </summary>
	/// <param name="tackler">Tackler.</param>
	/// <param name="tackleResult">Tackle result.</param>
	private void OnDribbleEnd (Player tackler, TackleResult tackleResult) {
		// A successful tackle ends the turn at once. The move cost is charged, but numMoves is
		// left unchanged and onMoveEndAction is never called.
		if(tackleResult.IsSuccess) {
			dribbler.OnMoveEnded -= HandleOnPlayerMoveEnded;
			dribbler.onDribble -= HandleOnPlayerDribble;
			dribbler.ApplyMoveCost(numIndexes, match.matchConfig);
			MessageBus.instance.DispatchUserTurnEnded();
		} else if(tackleResult.IsFoul) {
			dribbler.OnMoveEnded -= HandleOnPlayerMoveEnded;
			dribbler.onDribble -= HandleOnPlayerDribble;
			dribbler.ApplyMoveCost(numIndexes, match.matchConfig);
			
			if(onFoulAction != null) {
				onFoulAction(tackleResult);
			}
		} else {
			//fail... Carry on moving.
			dribbler.ResumeMove(true);
		}
	}
}
