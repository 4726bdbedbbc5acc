/*
 * One candidate relocation of a player, either a walk along a path or a teleport; moves made with
 * the ball carry the opponents met on the way.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveAction : AIAction
{
	public Player player { get; private set; }
	public SquareIndex moveToIndex { get; private set; }
	public bool isTeleport { get; private set; }

	public List<Player> opponentList { get; private set; }

	/// <summary>
	/// Teleport execution passes this flag to the controller; moveType only appears in debug
	/// output.
	/// </summary>
	public bool useSPAndAP = true;
	public string moveType = "None";

	/// <summary>
	/// Without an opponent list the move gets a new empty one, so opponentList is not null after
	/// this constructor.
	/// </summary>
	public MoveAction (Board board, Player player, SquareIndex moveToIndex, bool isTeleport) : base (board)
	{
		this.player = player;
		this.moveToIndex = moveToIndex;
		this.isTeleport = isTeleport;
		opponentList = new List<Player> ();
	}

	public MoveAction (Board board, Player player, SquareIndex moveToIndex, bool isTeleport, List<Player> opponentList) : base (board)
	{
		this.player = player;
		this.moveToIndex = moveToIndex;
		this.isTeleport = isTeleport;
		this.opponentList = opponentList;
	}

	public override void Execute (TeamAIController aiController)
	{
		if (isTeleport) {
			var abilityData = AbilityDatabase.RetrieveAbilityData ("teleport");
			aiController.PerformTeleport (player, abilityData, moveToIndex, useSPAndAP);
		} else {
			// The walking path is recomputed at execution from the player's current square and
			// move radius rather than stored at generation.
			var indexList = board.RetrieveIndexListInRadius (player.index, player.MoveNumSquares, false, true);
			var path = PathFinder.FindPath (player.index, moveToIndex, board, indexList);
			aiController.MoveTo (player, path);
		}
	}

	public override void PrintDebug ()
	{
		Debug.Log ("MOVE ("+this.score + ", "+this.moveType+"):  INDEX ("+moveToIndex+") - PLAYER (" + player.playerConfig.ToString() + ")");
	}
}
