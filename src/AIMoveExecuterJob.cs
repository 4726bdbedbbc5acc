/*
 * Builds the AI's scored action list for one turn, on a worker thread or synchronously. It first
 * rebuilds the shared generation state and its candidate move lists. It then tries tactics in a
 * fixed priority order chosen by ball possession. The first tactic that returns any action wins,
 * and its list is left in aiMoveList for AIMoveExecuter to choose from. A non-empty list may still
 * hold only zero scores, in which case the executer ends the turn.
 */
using System.Collections.Generic;
using Norvatec.Custom.Threads;
using UnityEngine;

public class AIMoveExecuterJob : ThreadedJob 
{
	AIMoveExecuter aiMoveExecuter;
	public List<AIAction> aiMoveList {get; private set;}

	public AIMoveExecuterJob(AIMoveExecuter aiMoveExecuter)
	{		
		// Starts empty, so if no branch assigns a list the executer sees no moves and ends the
		// turn.
		aiMoveList = new List<AIAction> ();
		this.aiMoveExecuter = aiMoveExecuter;
	}

	protected override void ThreadFunction()
	{
		ExecuteMove ();
	}

	/// <summary>
	/// Runs the same selection on the calling thread instead of the worker thread.
	/// </summary>
	public void ExecuteNoThread()
	{
		ExecuteMove ();
	}

	private void ExecuteMove()
	{
		// Must run before any tactic: the generator fills the state's move and move-and-dribble
		// lists that the scoring steps read.
		AIMoveExecuter.actionGenerationStateData = new AIActionGenerationStateData (aiMoveExecuter.team, aiMoveExecuter.hasSkippedTurn, aiMoveExecuter.lastActionPassData);
		AIMoveGenerator.GenerateMoveAndDribbleActionList (AIMoveExecuter.actionGenerationStateData, aiMoveExecuter.board, aiMoveExecuter.team);

		// With the ball, the priority order is: offside, then teleport for a blocked player, then
		// position, then attack, then defence, then desperate pass. Desperate positioning comes
		// last.
		if (aiMoveExecuter.team.hasTheBall) 
		{
			aiMoveList = GenerateMoveList_Offside ();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE MOVE OFFSIDE");
				return;
			}

			// A blocked player gets teleport options first; if none exist, it falls through to
			// normal positioning.
			Player blockedPlayer = aiMoveExecuter.board.RetrieveBlockedPlayerInTeam (aiMoveExecuter.team);
			if (blockedPlayer != null) 
			{
				aiMoveList = GenerateMoveList_PositionWithTeleportation(blockedPlayer);
				if (aiMoveList.Count > 0) 
				{
					Debug.Log ("PLAYER BLOCKED!");
					return;
				}
			}
	
			aiMoveList = GenerateMoveList_Position();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE POSITION TACTICS");
				return;
			}
						
			aiMoveList = GenerateMoveList_Attack();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE ATTACK TACTICS");
				return;
			}
					
			aiMoveList = GenerateMoveList_Defence();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE DEFENCE TACTICS");
				return;
			}
						
			aiMoveList = GenerateMoveList_PassDesperate();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE PASS DESPERATE");
				return;
			}

			// Desperate positioning is tried only when no forward can already reach, or is already
			// in, the attack zone.
			bool canMoveToAttackZone = CanFWsMoveToAttackZone ();
			if (!canMoveToAttackZone) 
			{
				aiMoveList = GenerateMoveList_PositionDesperate();
				if (aiMoveList.Count > 0) 
				{
					Debug.Log ("EXECUTE POSITION DESPERATE");
					return;
				}
			}
		}
		else if(aiMoveExecuter.team.opponentTeam.hasTheBall)
		{
			aiMoveList = GenerateMoveList_MarkAndBlock();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE MARK AND BLOCK TACTICS");
				return;
			}
		}
		else
		{
			// Checks whether the opponent team blocks the loose ball's square.
			bool isBallBlocked = aiMoveExecuter.board.IsIndexBlocked(aiMoveExecuter.board.ball.Index, aiMoveExecuter.team.opponentTeam);
			if (isBallBlocked) 
			{
				Debug.Log ("BALL BLOCKED!");
				aiMoveList = GenerateMoveList_LooseBallWithTeleportation();
			}
			
			// If the ball was not blocked, aiMoveList is still the empty list from construction,
			// so this check falls through to normal loose-ball moves.
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE LOOSE BALL TACTICS (TELEPORT)");
				return;
			}

			aiMoveList = GenerateMoveList_LooseBall();
			if (aiMoveList.Count > 0) 
			{
				Debug.Log ("EXECUTE LOOSE BALL TACTICS");
				return;
			}
		}
	}

	/// <summary>
	/// Scores every precomputed move with the offside positioning scorer.
	/// </summary>
	private List<AIAction> GenerateMoveList_Offside()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_PositionCalculator.PositionAction_Offside, AIMoveExecuter.actionGenerationStateData.moveActionList));
		return actionList;
	}

	private List<AIAction> GenerateMoveList_Position()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_PositionCalculator.PositionAction, AIMoveExecuter.actionGenerationStateData.moveActionList));
		return actionList;
	}

	/// <summary>
	/// Combines move, move-and-dribble, pass, shot, dribble and ability candidates into one list,
	/// so they compete on score in the executer.
	/// </summary>
	private List<AIAction> GenerateMoveList_Attack()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIDefenceTactic_MoveCalculator.MoveAction, AIMoveExecuter.actionGenerationStateData.moveActionList));
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_MoveCalculator.MoveAction, AIMoveExecuter.actionGenerationStateData.moveActionList));
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_DribbleCalculator.MoveAndDribbleAction, AIMoveExecuter.actionGenerationStateData.moveAndDribbleActionList));
		actionList.AddRange (AIMoveGenerator.GeneratePassList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_PassCalculator.PassAction));
		actionList.AddRange (AIMoveGenerator.GenerateShootActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_ShootCalculator.ShootAction));
		actionList.AddRange (AIMoveGenerator.GenerateDribbleList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_DribbleCalculator.DribbleAction));
		actionList.AddRange (AIMoveGenerator.GenerateAbilityActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_AbilityCalculator.AbilityAction));
		return actionList;
	}

	/// <summary>
	/// Only pass options are considered, scored for positional play and for defence.
	/// </summary>
	private List<AIAction> GenerateMoveList_Defence()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.GeneratePassList (aiMoveExecuter.board, aiMoveExecuter.team, AIPassActionCalculator.PassAction_Position));
		actionList.AddRange (AIMoveGenerator.GeneratePassList (aiMoveExecuter.board, aiMoveExecuter.team, AIPassActionCalculator.PassAction_Defence));
		return actionList;
	}

	private List<AIAction> GenerateMoveList_PassDesperate()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.GeneratePassList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_PassCalculator.PassActionDesperate));
		return actionList;
	}

	private List<AIAction> GenerateMoveList_PositionDesperate()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_PositionCalculator.PositionActionDesperate, AIMoveExecuter.actionGenerationStateData.moveActionList));
		return actionList;
	}

	/// <summary>
	/// Tackle approaches, mark/cut/block moves, direct tackles and abilities all compete in one
	/// list.
	/// </summary>
	private List<AIAction> GenerateMoveList_MarkAndBlock()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIMarkAndBlockTacticCalculator.MoveAction_Tackle, AIMoveExecuter.actionGenerationStateData.moveActionList));
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIMarkAndBlockTacticCalculator.MoveAction_MarkAndBlock, AIMoveExecuter.actionGenerationStateData.moveActionList));
		actionList.AddRange (AIMoveGenerator.GenerateTackleList (aiMoveExecuter.board, aiMoveExecuter.team, AITackleActionCalculator.TackleAction));
		actionList.AddRange (AIMoveGenerator.GenerateAbilityActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIAttackTactic_AbilityCalculator.AbilityAction));
		return actionList;
	}


	private List<AIAction> GenerateMoveList_LooseBall()
	{
		List<AIAction> actionList = new List<AIAction>();
		actionList.AddRange (AIMoveGenerator.CalculateScoreForActionList (aiMoveExecuter.board, aiMoveExecuter.team, AIRecoverLooseBallTactic_MoveCalculator.MoveAction, AIMoveExecuter.actionGenerationStateData.moveActionList));

		return actionList;
	}

	private List<AIAction> GenerateMoveList_LooseBallWithTeleportation()
	{
		return AIMoveGenerator.GenerateTeleportForLooseBallActionList (aiMoveExecuter.board, aiMoveExecuter.team);
	}

	private List<AIAction> GenerateMoveList_PositionWithTeleportation(Player blockedPlayer)
	{
		return AIMoveGenerator.GenerateTeleportForPositionActionList (aiMoveExecuter.board, blockedPlayer);
	}

	/// <summary>
	/// Returns true as soon as one forward that can act and move is either in the attack zone
	/// already or has a path to its regular square. The path search is limited to squares within
	/// one move.
	/// </summary>
	private bool CanFWsMoveToAttackZone()
	{
		List<Player> fws = aiMoveExecuter.team.retrievePlayerListByFormationPosition ("FW");
		foreach (Player fw in fws) 
		{
			if (fw.CanPerformAction && fw.CanMove) 
			{
				Board.Zone fwZone = aiMoveExecuter.board.RetrieveBoardZone(fw.index, fw.team.isTeamOnLeft);
				if(fwZone == Board.Zone.Attack)
				{
					return true;
				}

				List<SquareIndex> searchableIndices = aiMoveExecuter.board.RetrieveIndexListInRadius(fw.index, fw.MoveNumSquares, false, true);
				List<SquareIndex> validPath = PathFinder.FindPath(fw.index, fw.RetrieveRegularIndex(), aiMoveExecuter.board, searchableIndices);
				if(validPath.Count > 0){
					return true;
				}
			}

		}
		return false;
	}
}
