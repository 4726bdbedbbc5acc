/*
 * Scores how useful it is for a player to stand on a square by following the passes the team could
 * chain from there toward a shot. A square's score is its best onward option: a pass to a
 * reachable teammate, worth that teammate's own score weighted by pass success and discounted per
 * pass depth, or for attack squares the best shot chance. Init must run first, because it clears
 * the static caches and rebuilds the zone lists. Cache keys hold player short names and squares,
 * so entries only fit one board state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIHelper
{
	/// <summary>
	/// Discount per extra pass in a chain: level 1 keeps the full score, level 2 keeps 90%, level 3
	/// keeps 80%.
	/// </summary>
	const float LevelMod = 0.1f;

	static Dictionary<string, float> positionScoreDictionary = new Dictionary<string, float> ();
	static Dictionary<string, float> fwScoreDictionary = new Dictionary<string, float> ();
	static Dictionary<string, float> relativeScoreDictionary = new Dictionary<string, float> ();
	static Dictionary<string, bool> canPassToIndexDictionary = new Dictionary<string, bool> ();

	/// <summary>
	/// Team players grouped by board zone and on the defence line, filled by Init and read by every
	/// scoring method.
	/// </summary>
	static List<Player> teamDFList = new List<Player> ();
	static List<Player> teamMFList = new List<Player> ();
	static List<Player> teamFWList = new List<Player> ();
	static List<Player> teamDFLineList = new List<Player> ();

	/// <summary>
	/// Call before scoring a new board state; otherwise entries from the earlier state would be
	/// reused for squares whose surroundings have changed.
	/// </summary>
	public static void Init (Team team)
	{
		positionScoreDictionary.Clear ();
		fwScoreDictionary.Clear ();
		relativeScoreDictionary.Clear ();
		canPassToIndexDictionary.Clear ();

		teamDFList = team.RetrievePlayerListByZone (Board.Zone.Defence);
		teamMFList = team.RetrievePlayerListByZone (Board.Zone.Center);
		teamFWList = team.RetrievePlayerListByZone (Board.Zone.Attack);
		teamDFLineList = team.RetrievePlayerListOnDefenceLine ();
	}

	/// <summary>
	/// True when any forward, or any defence-line player, not holding the ball scores above 0 on
	/// their own square. The defence and center scorers return 0 when this is false. The team
	/// argument is not read; the players come from Init's lists.
	/// </summary>
	public static bool RetrieveHasTeamFWScore (Board board, Team team)
	{
		foreach (var player in teamFWList) {
			if (!player.hasTheBall) {
				if (RetrievePositionScore (board, player, player.index) > 0) {
					return true;
				}
			}
		}

		foreach (var player in teamDFLineList) {
			if (!player.hasTheBall) {
				var score = RetrievePositionScore (board, player, player.index);
				if (score > 0) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Public entry point: scores the square at depth level 1 with same-zone passes allowed.
	/// </summary>
	public static float RetrievePositionScore (Board board, Player player, SquareIndex index)
	{
		return RetrievePositionScore (board, player, index, 1, true);
	}

	static float RetrievePositionScore (Board board, Player player, SquareIndex index, int level, bool lookInSameZone)
	{
		var key = player.playerConfig.ShortName + "_" + index.x + "_" + index.y + "_" + level;
		if (positionScoreDictionary.ContainsKey (key)) {
			return positionScoreDictionary [key];
		}

		var score = 0f;
		var playerZone = board.RetrieveBoardZone (player.index, player.team.isTeamOnLeft);
		// The zone test uses the player's current square, not index, so a defence-line player
		// outside the attack zone gets a fixed role score for any square: forward 50, midfielder
		// 25, others 10.
		if (RuleManager.IsOnDefenceLine (player) && playerZone != Board.Zone.Attack) {
			if (player.isFW) {
				return 50;
			}

			if (player.isMF) {
				return 25;
			}

			return 10;
		}

		// Otherwise the candidate square's zone, seen from the team's side, picks the scorer;
		// anything not defence or center counts as attack.
		var indexZone = board.RetrieveBoardZone (index, player.team.isTeamOnLeft);

		if (indexZone == Board.Zone.Defence) {
			score = RetrievePositionScore_DF (board, player, index, level, lookInSameZone);
		} else if (indexZone == Board.Zone.Center) {
			score = RetrievePositionScore_MF (board, player, index, level, lookInSameZone);
		} else {
			score = RetrievePositionScore_FW (board, player, index, level, lookInSameZone);
		}

		return score;
	}

	/// <summary>
	/// Best relative score over teammates reachable from index, discounted by level. Gives 0 when
	/// no forward-side player scores or the ball is already in the center or attack zone.
	/// </summary>
	static float RetrievePositionScore_DF (Board board, Player player, SquareIndex index, int level, bool lookInSameZone)
	{
		var maxScore = 0f;

		if (!RetrieveHasTeamFWScore (board, player.team)) {
			return 0;
		}

		var teamBallZone = board.RetrieveBoardZone (board.ball.Index, player.team.isTeamOnLeft);
		if (teamBallZone == Board.Zone.Center || teamBallZone == Board.Zone.Attack) {
			return 0;
		}

		// Reach assumes the player may still move before passing, e.g. pass 4, 2 moves, 3 squares
		// per move gives 4 + 1*3 = 7; with one move left it is just the pass range.
		var passNumSquares = player.PassNumSquares + (player.numMoves - 1) * player.MoveNumSquares;

		// Same-zone receivers are scored with lookInSameZone false, so their own scoring does not
		// search this zone again, which bounds the recursion. The player and the ball holder are
		// skipped.
		if (lookInSameZone) {
			foreach (var receiver in teamDFList) {
				if (receiver == player || receiver == player.team.playerWithTheBall) {
					continue;
				}
				if (!CanPassToIndex (board, index, receiver.index, passNumSquares)) {
					continue;
				}

				var score = RetrieveRelativeScore (board, index, player, receiver, level + 1, false);
				if (score > maxScore) {
					maxScore = score;
				}
			}
		}

		foreach (var receiver in teamMFList) {
			if (!CanPassToIndex (board, index, receiver.index, passNumSquares)) {
				continue;
			}

			var score = RetrieveRelativeScore (board, index, player, receiver, level + 1, true);
			if (score > maxScore) {
				maxScore = score;
			}
		}

		foreach (var receiver in teamFWList) {
			if (!CanPassToIndex (board, index, receiver.index, passNumSquares)) {
				continue;
			}

			var score = RetrieveRelativeScore (board, index, player, receiver, level + 1, true);
			if (score > maxScore) {
				maxScore = score;
			}
		}

		return ApplyLevelToScore (maxScore, level);
	}

	/// <summary>
	/// Works like the defence scorer but looks only at midfielders and forwards, and gives 0 once
	/// the ball is in the attack zone.
	/// </summary>
	static float RetrievePositionScore_MF (Board board, Player player, SquareIndex index, int level, bool lookInSameZone)
	{
		var maxScore = 0f;

		if (!RetrieveHasTeamFWScore (board, player.team)) {
			return 0;
		}

		var teamBallZone = board.RetrieveBoardZone (board.ball.Index, player.team.isTeamOnLeft);
		if (teamBallZone == Board.Zone.Attack) {
			return 0;
		}

		var passNumSquares = player.PassNumSquares + (player.numMoves - 1) * player.MoveNumSquares;

		if (lookInSameZone) {
			foreach (var receiver in teamMFList) {
				if (receiver == player || receiver == player.team.playerWithTheBall) {
					continue;
				}
				if (!CanPassToIndex (board, index, receiver.index, passNumSquares)) {
					continue;
				}

				var score = RetrieveRelativeScore (board, index, player, receiver, level + 1, false);
				if (score > maxScore) {
					maxScore = score;
				}
			}
		}

		foreach (var receiver in teamFWList) {
			if (!CanPassToIndex (board, index, receiver.index, passNumSquares)) {
				continue;
			}

			var score = RetrieveRelativeScore (board, index, player, receiver, level + 1, true);
			if (score > maxScore) {
				maxScore = score;
			}
		}

		return ApplyLevelToScore (maxScore, level);
	}

	/// <summary>
	/// Gives 0 on the last row; otherwise the larger of a same-zone pass to another forward and
	/// this player's shot score from index, discounted by level. There is no forward-score or
	/// ball-zone gate here.
	/// </summary>
	static float RetrievePositionScore_FW (Board board, Player player, SquareIndex index, int level, bool lookInSameZone)
	{
 		var isInLastRow = board.IsIndexInLastRow (index, player.team.isTeamOnLeft);
		if (isInLastRow) {
			return 0;
		}

		var passNumSquares = player.PassNumSquares + (player.numMoves - 1) * player.MoveNumSquares;

		var maxScore = 0f;
		if (lookInSameZone) {
			foreach (var receiver in teamFWList) {
				if (receiver == player || receiver == player.team.playerWithTheBall) {
					continue;
				}
				if (!CanPassToIndex (board, index, receiver.index, passNumSquares)) {
					continue;
				}

				var score = RetrieveRelativeScore (board, index, player, receiver, level + 1, false);
				if (score > maxScore) {
					maxScore = score;
				}
			}
		}
			
		var shootFromSquareScore = RetrieveFWScore (board, player, index);
		if (shootFromSquareScore > maxScore) {
			maxScore = shootFromSquareScore;
		}

		return ApplyLevelToScore (maxScore, level);
	}

	/// <summary>
	/// Best shot success rate from a square over every active target square and every available
	/// shoot ability. Squares the player cannot shoot from give 0 without being cached.
	/// </summary>
	public static float RetrieveFWScore (Board board, Player shooter, SquareIndex shootFromIndex)
	{
		var key = shooter.playerConfig.ShortName + "_" + shootFromIndex.x+ "_" + shootFromIndex.y;
		if (fwScoreDictionary.ContainsKey (key)) {
			return fwScoreDictionary [key];
		}

		var score = 0f;

		if (!board.CanShootFromIndex (shootFromIndex, shooter.team.isTeamOnLeft)) {
			return score;
		}

		if (shooter.CanPerformAction) {
			var shootSquareIndexList = board.RetrieveShootActiveIndexList (shooter.team.opponentTeam.isTeamOnLeft);
			var playerAbilityList = shooter.playerConfig.playerCondition.RetrieveAbilities ("shoot", false);

			if (shootSquareIndexList.Count > 0) {
				foreach (var shootSquareIndex in shootSquareIndexList) {
					foreach (var playerAbility in playerAbilityList) {
						var shootAbilityData = AbilityDatabase.RetrieveAbilityData (playerAbility.abilityId);

						if (!shooter.IsSpecialAbilityAvailable (shootAbilityData)) {
							continue;
						}
					
						var shootLineSquareList = board.RetrieveIndexListInShot (shootFromIndex, shootSquareIndex);

						var shooterSuccessRate = RateCalculator.RetrieveShotSuccessRate (board, shootLineSquareList, shootSquareIndex, shooter, playerAbility.abilityId);

						if (shooterSuccessRate > score) {
							score = shooterSuccessRate;
						}
					}
				}
			}
		}

		// A rate below 10 is replaced by closeness to goal: 10 minus heuristic distance, e.g. rate
		// 8 at distance 5 becomes 5; beyond distance 10 the score is negative.
		if (score < 10f) {
			var goalSquareIndex = board.RetrieveGoalSquareIndex (shooter.team.opponentTeam.isTeamOnLeft);
			var distance = board.RetrieveHeuristicIndexDistance (shootFromIndex, goalSquareIndex);
			score = 10f - distance;
		}
			
		fwScoreDictionary.Add (key, score);
		return score;
	}

	/// <summary>
	/// Value of passing from index to receiver: the receiver's position score at the deeper level,
	/// scaled by pass success. Gives 0 unless the team has the ball; unreachable or unable
	/// receivers give 0 without caching.
	/// </summary>
	static float RetrieveRelativeScore (Board board, SquareIndex index, Player player, Player receiver, int level, bool lookInSameZone)
	{
		if (player.team.hasTheBall) {
			var key = player.playerConfig.ShortName + "_" + index.x + "_" + index.y + "_" + level + "_" + receiver.playerConfig.ShortName;
			if (relativeScoreDictionary.ContainsKey (key)) {
				return relativeScoreDictionary [key];
			}

			var passNumSquares = player.PassNumSquares + (player.numMoves - 1) * player.MoveNumSquares;
	
			if (!receiver.CanReceivePass || !board.CanPassToIndex (index, receiver.index, passNumSquares)) {
				return 0;
			}

			var receiverScore = RetrievePositionScore (board, receiver, receiver.index, level, lookInSameZone);
			var successRate = RateCalculator.RetrievePassSuccessRateNonZero (board, index, receiver.index, player, "pass", true);
			
			// The success percentage is doubled into a multiplier clamped to 0.25..1: 30 gives
			// 0.6, 60 gives 1.2 clamped to 1, 10 gives 0.2 raised to 0.25.
			var successRateMod = successRate * 2f / 100f;
			receiverScore *= Mathf.Clamp (successRateMod, 0.25f, 1f);

			relativeScoreDictionary.Add (key, receiverScore);
			return receiverScore;
		}

		return 0;
	}

	/// <summary>
	/// Caches board.CanPassToIndex by both squares and range, storing false results as well as
	/// true.
	/// </summary>
	static bool CanPassToIndex (Board board, SquareIndex startIndex, SquareIndex endIndex, int passNumSquares)
	{
		var key = startIndex.x + "_" + startIndex.y + "_" + endIndex.x + "_" + endIndex.y + "_" + passNumSquares;
		if (canPassToIndexDictionary.ContainsKey (key)) {
			return canPassToIndexDictionary [key];
		}

		var canPass = board.CanPassToIndex (startIndex, endIndex, passNumSquares);
		canPassToIndexDictionary.Add (key, canPass);

		return canPass;
	}

	/// <summary>
	/// E.g. score 40 at level 3 gives 40 * 0.8 = 32; from level 11 on the factor is 0 or below.
	/// </summary>
	static float ApplyLevelToScore (float score, int level)
	{
		return score * (1 - ((level - 1) * LevelMod));
	}
}
