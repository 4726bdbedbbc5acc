/*
 * Per-turn working set for AI action generation: the move and move-with-ball candidate lists, the
 * skip flag and the last pass. Building one resets AIHelper's shared caches for the given team.
 */
using System.Collections.Generic;

public class AIActionGenerationStateData 
{
	public List<AIAction> moveActionList;
	public List<AIAction> moveAndDribbleActionList;
	public bool hasSkippedTurn;
	public AIActionPassData lastActionPassData;

	public AIActionGenerationStateData (Team team, bool hasSkippedTurn, AIActionPassData lastActionPassData)
	{
		this.moveActionList         = new List<AIAction> (100);
		this.moveAndDribbleActionList = new List<AIAction> (100);
		this.hasSkippedTurn = hasSkippedTurn;
		this.lastActionPassData = lastActionPassData;
		AIHelper.Init (team);
	}

	public float RetrievePositionScore (Board board, Player player, SquareIndex index)
	{
		return AIHelper.RetrievePositionScore (board, player, index);
	}
}
