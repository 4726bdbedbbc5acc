/*
 * Finds which forward passes of a team's ball holder could be blocked from around a given square.
 */
using System.Collections.Generic;
using UnityEngine;

public class TacticHelper
{
	/// <summary>
	/// Returns each forward receiver within the holder's pass range whose pass line crosses an
	/// empty square among index and its neighbours; the break adds each receiver at most once.
	/// </summary>
	public static List<Player> RetrieveOpponentListToCut (Board board, Team opponentTeam, SquareIndex index) 
	{
		var indexList = board.RetrieveAdjacentIndexList (index, 1, false, false);
		indexList.Add (index);

		var resultList = new List<Player> ();
		var passer = opponentTeam.playerWithTheBall;

		var cutOpponentList = RetrieveCutOpponentList (opponentTeam, passer);

		foreach (var opponent in cutOpponentList) {
			if (!board.CanPassToIndex (passer.index, opponent.index, passer.PassNumSquares)) {
				continue;
			}

			var squareIndexList = board.RetrieveSquareListInLine (passer.index, opponent.index);
			for (var j = 0; j < indexList.Count; j++) {
				var adjacentIndex = indexList [j];
				if (board.IsPlayerOnSquare (adjacentIndex) || !squareIndexList.Contains (adjacentIndex)) {
					continue;
				}

				resultList.Add (opponent);
				break;
			}
		}

		return resultList;
	}

	/// <summary>
	/// Receivers one zone ahead of the kicker: a defender gets midfielders, a midfielder gets
	/// forwards, any other kicker an empty list.
	/// </summary>
	public static List<Player> RetrieveCutOpponentList (Team team, Player kicker)
	{
		var resultList = new List<Player> ();

		for (var i = 0; i < team.FieldPlayerList.Count; i++) {
			var player = team.FieldPlayerList [i];
			if (player == kicker) {
				continue;
			}

			if ((kicker.isDF && player.isMF)
				|| (kicker.isMF && player.isFW)) {
				resultList.Add (player);
			}
		}

		return resultList;
	}
}
