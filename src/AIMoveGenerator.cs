/*
 * Builds the candidate actions for a team's turn. Each generator checks the acting player's flags,
 * expands every target square and every available ability of the matching kind into an action
 * object, runs the caller's score function on it, and keeps only actions scoring above MinScore
 * with that score stored. Move candidates are built unscored into the shared state object and
 * scored later through CalculateScoreForActionList. Teleport generators score by fixed rules
 * instead of a score function.
 */
using System.Collections.Generic;
using System;

public class AIMoveGenerator
{
	/// <summary>
	/// Scores must be strictly above 0 to be kept, so zero and negative scores are dropped.
	/// </summary>
	const float MinScore = 0;

	/// <summary>
	/// Fills both lists of the state object passed in and returns that same object. A ball holder
	/// who can teleport gets only teleport targets, within move range plus the teleport ability's
	/// power, e.g. 3 + 2 = 5 squares; anyone else gets every square in move radius.
	/// </summary>
	public static AIActionGenerationStateData GenerateMoveAndDribbleActionList (AIActionGenerationStateData actionGenerationStateData, Board board, Team team)
	{
		foreach (var player in team.FieldPlayerList) {
			if (!player.CanPerformAction || !player.CanMove) {
				continue;
			}

			if (player.hasTheBall && player.CanTeleport) {
				var teleportAbilityData = AbilityDatabase.RetrieveAbilityData ("teleport");
				var teleportNumSquares = player.MoveNumSquares + teleportAbilityData.power;
				var teleportIndexList = board.RetrieveTeleportToSquareList (player.index, teleportNumSquares);
				foreach (var teleportIndex in teleportIndexList) {
					var moveAction = new MoveAction (board, player, teleportIndex, true, new List<Player> ());
					actionGenerationStateData.moveAndDribbleActionList.Add (moveAction);
				}
			} else {
				var indexList = board.RetrieveIndexListInRadius (player.index, player.MoveNumSquares, false, true);
				foreach (var index in indexList) {
					// A ball holder's move keeps the opponents met along its path and goes to the
					// move-and-dribble list; other players go to the plain move list.
					if (player.hasTheBall) {
						var path = PathFinder.FindPath (player.index, index, board, indexList);
						var opponentList = board.RetrieveOpponentListOnMove (path, player);

						var moveAction = new MoveAction (board, player, index, false, opponentList);
						actionGenerationStateData.moveAndDribbleActionList.Add (moveAction);
					} else {
						var moveAction = new MoveAction (board, player, index, false);
						actionGenerationStateData.moveActionList.Add (moveAction);
					}
				}
			}
		}
			
		return actionGenerationStateData;
	}

	/// <summary>
	/// Each action scoring above MinScore is shallow-cloned and only the clone gets the score, so
	/// the source list stays unscored and can be rescored by another function.
	/// </summary>
	public static List<AIAction> CalculateScoreForActionList (Board board, Team team, Func<AIAction, float> scoreFunc, List<AIAction> actionList)
	{
		var resultList = new List<AIAction> ();

		foreach (var actionData in actionList) {
			var score = scoreFunc (actionData);
			if (score > MinScore) {
				AIAction aiAction = (AIAction) actionData.Clone ();
				aiAction.score = score;
				resultList.Add (aiAction);
			}
		}

		return resultList;
	}

	/// <summary>
	/// One candidate per teammate and per available pass ability of the ball holder; the receiver
	/// must be able to receive, be within plain pass range and not be offside. Empty when the
	/// holder cannot act or pass.
	/// </summary>
	public static List<AIAction> GeneratePassList (Board board, Team team, Func<AIAction, float> scoreFunc)
	{
		var resultList = new List<AIAction> ();

		var passer = team.playerWithTheBall;
		if (!passer.CanPerformAction || !passer.CanPass) {
			return resultList;
		}

		foreach (var receiver in team.FieldPlayerList) {
			if (passer == receiver) {
				continue;
			}

			var canPass = board.CanPassToIndex (passer.index, receiver.index, passer.PassNumSquares);

			var isReceiverOffside = RuleManager.IsIndexOffside (board, team, passer.index, receiver.index);

			if (!receiver.CanReceivePass) {
				continue;
			}

			if (!canPass || isReceiverOffside) {
				continue;
			}

			var playerAbilityList = passer.playerConfig.playerCondition.RetrieveAbilities ("pass", false);
			foreach (var playerAbility in playerAbilityList) {
				var abilityData = AbilityDatabase.RetrieveAbilityData (playerAbility.abilityId);

				if (!passer.IsSpecialAbilityAvailable (abilityData)) {
					continue;
				}

				var passAction = new PassAction (board, passer, receiver, abilityData, receiver.index);

				var score = scoreFunc (passAction);
				if (score > MinScore) {
					passAction.score = score;
					resultList.Add (passAction);
				}
			}
		}

		return resultList;
	}

	/// <summary>
	/// Targets squares rather than players, with the basic pass ability and no action checks on the
	/// passer. An empty square is a valid target with a null receiver; a teammate's square needs
	/// the usual receive, range and offside checks; an opponent's square is excluded.
	/// </summary>
	public static List<AIAction> GenerateFreeKickPassList (Board board, Team team, Func<AIAction, float> scoreFunc)
	{
		var resultList = new List<AIAction> ();

		var passer = team.playerWithTheBall;
		var indexList = board.RetrieveIndexListInRadius (passer.index, passer.PassNumSquares, true, false);
		foreach (var index in indexList) {
			var isIndexAvailable = true;

			var receiver = board.RetrievePlayerOnSquare (index);
			if (receiver != null) {
				if (receiver.team == passer.team) {
					var canPass = board.CanPassToIndex (passer.index, receiver.index, passer.PassNumSquares);
					var isReceiverOffside = RuleManager.IsIndexOffside (board, team, passer.index, receiver.index);
					isIndexAvailable = receiver.CanReceivePass && canPass && !isReceiverOffside;
				} else {
					isIndexAvailable = false;
				}
			}

			if (isIndexAvailable) {
				var abilityData = AbilityDatabase.RetrieveAbilityData ("pass");

				var passAction = new PassAction (board, passer, receiver, abilityData, index);

				var score = scoreFunc (passAction);
				if (score > MinScore) {
					passAction.score = score;
					resultList.Add (passAction);
				}
			}
		}

		return resultList;
	}

	/// <summary>
	/// One candidate per active target square on the opponent's side and per available shoot
	/// ability of the ball holder.
	/// </summary>
	public static List<AIAction> GenerateShootActionList (Board board, Team team, Func<AIAction, float> scoreFunc)
	{
		var resultList = new List<AIAction> ();

		var shooter = team.playerWithTheBall;
		if (!shooter.CanPerformAction || !shooter.CanShoot) {
			return resultList;
		}

		var playerAbilityList = shooter.playerConfig.playerCondition.RetrieveAbilities ("shoot", false);
		var squareIndexList = board.RetrieveShootActiveIndexList (team.opponentTeam.isTeamOnLeft);

		foreach (var shootIndex in squareIndexList) {

			foreach (var playerAbility in playerAbilityList) {
				var shootAbilityData = AbilityDatabase.RetrieveAbilityData (playerAbility.abilityId);

				if (!shooter.IsSpecialAbilityAvailable (shootAbilityData)) {
					continue;
				}

				var shootAction = new ShootAction (board, shooter, shootAbilityData, shootIndex);

				var score = scoreFunc (shootAction);
				if (score > MinScore) {
					shootAction.score = score;
					resultList.Add (shootAction);
				}
			}
		}

		return resultList;
	}

	/// <summary>
	/// Every field player able to act and tackle tries each available tackle ability against the
	/// opponent's ball holder; the board decides whether that ability reaches the holder's square.
	/// </summary>
	public static List<AIAction> GenerateTackleList (Board board, Team team, Func<AIAction, float> scoreFunc)
	{
		var resultList = new List<AIAction> ();

		var dribbler = team.opponentTeam.playerWithTheBall;

		foreach (var tackler in team.FieldPlayerList) {
			if (!tackler.CanPerformAction || !tackler.CanTackle) {
				continue;
			}

			var playerAbilityList = tackler.playerConfig.playerCondition.RetrieveAbilities ("tackle", false);
			foreach (var playerAbility in playerAbilityList) {
				var abilityData = AbilityDatabase.RetrieveAbilityData (playerAbility.abilityId);

				if (!tackler.IsSpecialAbilityAvailable (abilityData)) {
					continue;
				}

				if (!board.CanTackleOrDribbleToIndex (tackler, tackler.index, dribbler.index, abilityData, true)) {
					continue;
				}

				var tackleAction = new TackleAction (board, tackler, dribbler, playerAbility.abilityId);

				var score = scoreFunc (tackleAction);
				if (score > MinScore) {
					tackleAction.score = score;
					resultList.Add (tackleAction);
				}
			}
		}

		return resultList;
	}

	/// <summary>
	/// Pairs the ball holder with each opponent able to tackle, per available dribble ability, when
	/// the board allows a dribble toward that opponent's square. Tacklers are not checked for
	/// CanPerformAction.
	/// </summary>
	public static List<AIAction> GenerateDribbleList (Board board, Team team, Func<AIAction, float> scoreFunc)
	{
		var resultList = new List<AIAction> ();

		var dribbler = team.playerWithTheBall;

		if (!dribbler.CanPerformAction || !dribbler.CanDribble) {
			return resultList;
		}
		
		foreach (var tackler in team.opponentTeam.FieldPlayerList) {
			if (!tackler.CanTackle) {
				continue;
			}

			var playerAbilityList = dribbler.playerConfig.playerCondition.RetrieveAbilities ("dribble", false);

			foreach (var playerAbility in playerAbilityList) {
				var abilityData = AbilityDatabase.RetrieveAbilityData (playerAbility.abilityId);

				if (!dribbler.IsSpecialAbilityAvailable (abilityData)) {
					continue;
				}

				if (!board.CanTackleOrDribbleToIndex (dribbler, dribbler.index, tackler.index, abilityData, false)) {
					continue;
				}

				var dribbleAction = new DribbleAction (board, dribbler, tackler, playerAbility.abilityId);
				var score = scoreFunc (dribbleAction);
				if (score > MinScore) {
					dribbleAction.score = score;
					resultList.Add (dribbleAction);
				}
			}
		}

		return resultList;
	}

	/// <summary>
	/// The barrier ability gets a candidate for each square in a BarrierRange by BarrierRange
	/// rectangle around the player; any other ability is aimed at the player's own square.
	/// </summary>
	public static List<AIAction> GenerateAbilityActionList (Board board, Team team, Func<AIAction, float> scoreFunc)
	{
		var resultList = new List<AIAction> ();

		foreach (var player in team.FieldPlayerList) {
			if (!player.CanUseAbility) {
				continue;
			}

			var playerAbilityList = player.playerConfig.playerCondition.RetrieveAbilities ("ability", false);
			foreach (var playerAbility in playerAbilityList) {
				var abilityData = AbilityDatabase.RetrieveAbilityData (playerAbility.abilityId);

				if (!player.IsSpecialAbilityAvailable (abilityData)) {
					continue;
				}

				if (playerAbility.abilityId == "barrier") {
					var indexList = board.RetrieveIndexListInRectangle (player.index, GameConfig.BarrierRange, GameConfig.BarrierRange);
					foreach (var index in indexList) {
						AddAbilityActionToList (board, player, index, abilityData, scoreFunc, resultList);
					}
				} else {
					AddAbilityActionToList (board, player, player.index, abilityData, scoreFunc, resultList);
				}
			}
		}

		return resultList;
	}

	static void AddAbilityActionToList (Board board, Player player, SquareIndex index, AbilityData abilityData, Func<AIAction, float> scoreFunc, List<AIAction> actionList)
	{
		var abilityAction = new AIAbilityAction (board, player, index, abilityData);
		var score = scoreFunc (abilityAction);
		if (score > MinScore) {
			abilityAction.score = scoreFunc (abilityAction);
			actionList.Add (abilityAction);
		}
	}

	/// <summary>
	/// Each player able to act, move and teleport onto the ball's square gets that move. The score
	/// is 100 minus the distance from the player's idle position to the ball, e.g. 100 - 4 = 96,
	/// and every candidate is kept whatever its score.
	/// </summary>
	public static List<AIAction> GenerateTeleportForLooseBallActionList (Board board, Team team)
	{
		var resultList = new List<AIAction> ();

		foreach (var player in team.FieldPlayerList) {
			if (!player.CanPerformAction || !player.CanMove) {
				continue;
			}
			var teleportAbilityData = AbilityDatabase.RetrieveAbilityData ("teleport");
			var teleportNumSquares = player.MoveNumSquares + teleportAbilityData.power;
			var canTeleport = board.CanTeleportTo (player.index, board.ball.Index, teleportNumSquares);
			if (!canTeleport) {
				continue;
			}

			var distance = board.RetrieveHeuristicIndexDistance (player.IdlePosIndex, board.ball.Index);
			var moveAction = new MoveAction (board, player, board.ball.Index, true, new List<Player> ());
			moveAction.score = 100f - distance;
			resultList.Add (moveAction);
		}

		return resultList;
	}

	/// <summary>
	/// Teleport targets for repositioning while the team has the ball, scored through
	/// AIMoveExecuter.actionGenerationStateData, which must already be set for this turn. Offside
	/// targets keep half their score, e.g. 40 becomes 20; targets scoring 0 are returned too.
	/// </summary>
	public static List<AIAction> GenerateTeleportForPositionActionList (Board board, Player player)
	{
		var resultList = new List<AIAction> ();

		var team = player.team;
		if (!team.hasTheBall || !player.CanPerformAction || !player.CanMove) {
			return resultList;
		}

		var teleportAbilityData = AbilityDatabase.RetrieveAbilityData ("teleport");
		var teleportNumSquares = player.MoveNumSquares + teleportAbilityData.power;
		var indexList = board.RetrieveTeleportToSquareList (player.index, teleportNumSquares);
		foreach (var index in indexList) {
			var isOffside = RuleManager.IsIndexOffside (board, player.team, player.team.playerWithTheBall.index, index);

			var moveAction = new MoveAction (board, player, index, true, new List<Player> ());
			moveAction.score = AIMoveExecuter.actionGenerationStateData.RetrievePositionScore (board, player, index);
			if (isOffside) {
				moveAction.score = moveAction.score * 0.5f;
			}
			resultList.Add (moveAction);
		}

		return resultList;
	}
}
