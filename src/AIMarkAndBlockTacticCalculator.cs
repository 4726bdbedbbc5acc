/*
 * Scores the AI's defensive options while the opponent holds the ball. MoveAction_Tackle rates
 * moving a player toward the ball carrier. It filters out moves the team or carrier rules forbid,
 * and moves by players who are out of reach and farther away than a teammate. It then multiplies a
 * tackle score by distance factors. MoveAction_MarkAndBlock picks a mark, cut, block or idle
 * scorer from the ball carrier's zone and the mover's role. Each scorer returns a value only when
 * the destination beats the player's current square.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMarkAndBlockTacticCalculator : MonoBehaviour 
{
	public static float MoveAction_Tackle(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Attack Tackle Move";

		// The move type string is set before any early return, so it is set even on moves that
		// score 0.
		Player player = moveAction.player;
		Player ballPlayer = moveAction.player.team.opponentTeam.playerWithTheBall;

		if (!player.team.CanTackle) 
		{
			return 0f;
		}

		if (!ballPlayer.CanBeTackled) 
		{
			return 0f;
		}

		// A player whose regular area is the attack zone only chases a carrier who is on the
		// opponent's side of the board.
		if (player.IsRegularAttackZone && !moveAction.board.IsIndexOnOpponentSide(player.team, ballPlayer.index)) 
		{
			return 0f;
		}

		float ballIndexDistance = moveAction.board.RetrieveHeuristicIndexDistance (player.index, ballPlayer.index);
		// Reach is the number of moves times the squares per move, e.g. 2 moves of 3 squares cover
		// 6.
		int maxSquareDistance = player.numMoves * player.MoveNumSquares;
		if (ballIndexDistance > maxSquareDistance)
		{
			// 999 acts as "no teammate found", so with no other field players the player is never
			// filtered out here.
			float closestToBallDistance = 999f;
			for (int i = 0; i < player.team.FieldPlayerList.Count ; i++) 
			{
				Player otherPlayer = player.team.FieldPlayerList [i];
				if (otherPlayer != player)
				{
					float otherPlayerIndexDistance = moveAction.board.RetrieveHeuristicIndexDistance (otherPlayer.index, ballPlayer.index);
					if (otherPlayerIndexDistance < closestToBallDistance)
					{
						closestToBallDistance = otherPlayerIndexDistance;
					}
				}
			}

			// An out-of-reach player is dropped only if some teammate is strictly closer; the
			// closest player, or one tied with the closest, still chases.
			if (ballIndexDistance > closestToBallDistance)
			{
				return 0f;
			}
		}

		bool canTackleFromIndex = CanTackleFromIndex (moveAction.board, player, ballPlayer, moveAction.moveToIndex);
		// Reaching a tackling square from the destination gives 0.75 instead of 0.5.
		float canTackleMultiplier = !canTackleFromIndex ? 0.5f : 0.75f;
		float tackleScore = AITackleActionCalculator.CalculateTackleScore (moveAction.board, player, ballPlayer);  
		// Both distance factors fall by 0.05 per unit and reach 0 at distance 20. Example:
		// tackleScore 50, tackle possible (0.75), ball 2 away from destination (0.9), carrier 4
		// away (0.8), 2 moves (1.2) gives 50*0.75*0.9*0.8*1.2 = 32.4.
		float ballScore = 1f - (moveAction.board.RetrieveHeuristicIndexDistance (moveAction.board.ball.Index, moveAction.moveToIndex) * 0.05f);
		float distanceScore = 1f - (ballIndexDistance * 0.05f);
		float numMovesMultiplier = 1f + (player.numMoves * 0.1f);

		float totalScore = tackleScore * canTackleMultiplier * ballScore * distanceScore * numMovesMultiplier;

		return totalScore;
	}

	/// <summary>
	/// Tells whether the tackler could reach a square to tackle the dribbler from, after moving to
	/// moveToIndex.
	/// </summary>
	private static bool CanTackleFromIndex(Board board, Player tackler, Player dribbler, SquareIndex moveToIndex)
	{
		if (!tackler.CanTackle) 
		{
			return false;
		}
		
		AbilityData tackleAbility = AbilityDatabase.RetrieveAbilityData ("tackle");

		// With two or more moves left, one move remains after this one, so any square within one
		// move's radius of the destination counts. Otherwise the tackle has to happen from the
		// destination itself.
		if (tackler.numMoves >= 2) 
		{
			List<SquareIndex> searchableIndices = board.RetrieveIndexListInRadius (moveToIndex, tackler.MoveNumSquares, false, true);
			foreach (SquareIndex index in searchableIndices) 
			{
				bool canTackle = board.CanTackleOrDribbleToIndex (tackler, index, dribbler.index, tackleAbility, true);
				if (canTackle) 
				{
					return true;
				}
			}
		}
		else 
		{
			bool canTackle = board.CanTackleOrDribbleToIndex (tackler, moveToIndex, dribbler.index, tackleAbility, true);
			if (canTackle) 
			{
				return true;
			}
		}
		return false;
	}

	public static float MoveAction_MarkAndBlock(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Mark and Block";

		Player player = moveAction.player;
		Player ballPlayer = moveAction.player.team.opponentTeam.playerWithTheBall;

		// The ball carrier's zone picks the tactic, and the mover's role picks the scorer within
		// it. Defenders score 0 in the defence and middle zones, and forwards score 0 in the
		// attack zone.
		if (ballPlayer.InDefenceZone) 
		{
			if (player.isDF) 
			{
				return 0;
			}
			else if (player.isMF) 
			{
				return RetrieveMarkScore (moveAction.board, player, moveAction.moveToIndex);
			}
			else 
			{
				// Outside DF and MF, a player first tries to cut. If cutting gains nothing, it
				// falls back to improving its idle position.
				float cutScore = RetrieveCutScore (moveAction.board, player, moveAction.moveToIndex);
				if (cutScore == 0) 
				{
					return RetrieveIdlePositionScore (moveAction.board, player, moveAction.moveToIndex);
				}
				else 
				{
					return cutScore;
				}
			}
		}
		else if (ballPlayer.InMiddleZone) 
		{
			if (player.isDF) 
			{
				return 0;
			}
			else if (player.isMF) 
			{
				return RetrieveCutScore (moveAction.board, player, moveAction.moveToIndex);
			}
			else if (player.isFW) 
			{
				return RetrieveMarkScore (moveAction.board, player, moveAction.moveToIndex);
			}
		}
		else if (ballPlayer.InAttackZone) 
		{	
			if (player.isDF) 
			{
				// Looks for opponents within one move of the defender's regular position, not its
				// current square. If there are any, the defender marks; otherwise it blocks.
				List<Player> playerInRadius = moveAction.board.RetrievePlayerListInRadius (moveAction.player.playerConfig.regularPositionIndex, moveAction.player.MoveNumSquares, moveAction.player.team.opponentTeam);

				if (playerInRadius.Count > 0) 
				{
					return RetrieveMarkScore (moveAction.board, player, moveAction.moveToIndex);
				}
				else 
				{
					return RetrieveBlockScore (moveAction.board, player, moveAction.moveToIndex);
				}
			}
			else if (player.isMF) 
			{
				return RetrieveMarkScore (moveAction.board, player, moveAction.moveToIndex);
			}
		}
		return 0;
	}

	/// <summary>
	/// Compares the mark score at the destination with the score at the player's current square. It
	/// returns the destination score only when that is strictly higher, so standing still or an
	/// equal square yields 0.
	/// </summary>
	private static float RetrieveMarkScore(Board board, Player player, SquareIndex moveToIndex)
	{
		float currentScore = AIPositionCalculator.PositionScore_Mark(board, player, player.index);
		float moveToScore = AIPositionCalculator.PositionScore_Mark(board, player, moveToIndex);
		if (moveToScore > currentScore) 
		{
			return moveToScore;
		}
		return 0;
	}

	/// <summary>
	/// Same strict-improvement rule as RetrieveMarkScore, using the cut position score.
	/// </summary>
	private static float RetrieveCutScore(Board board, Player player, SquareIndex moveToIndex)
	{
		float currentScore = AIPositionCalculator.PositionScore_Cut(board, player, player.index);
		float moveToScore = AIPositionCalculator.PositionScore_Cut (board, player, moveToIndex);
		if (moveToScore > currentScore) 
		{
			return moveToScore;
		}
		return 0;
	}

	/// <summary>
	/// Same strict-improvement rule as RetrieveMarkScore, using the block position score.
	/// </summary>
	private static float RetrieveBlockScore(Board board, Player player, SquareIndex moveToIndex)
	{
		float currentScore = AIPositionCalculator.PositionScore_Block(board, player, player.index);
		float moveToScore = AIPositionCalculator.PositionScore_Block(board, player, moveToIndex);
		if (moveToScore > currentScore) 
		{
			return moveToScore;
		}
		return 0;
	}

	private static float RetrieveIdlePositionScore(Board board, Player player, SquareIndex moveToIndex)
	{
		float moveToScore = AIPositionCalculator.PositionScore_IdlePosition(board, player, moveToIndex);
		float currentScore = AIPositionCalculator.PositionScore_IdlePosition (board, player, player.index);
		if (moveToScore > currentScore) 
		{
			// An improved idle position is returned with 10 added, so a gain of 2 scores 12.
			return 10f + moveToScore;
		}
		return 0;
	}
}
