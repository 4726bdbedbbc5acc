/// <summary>
/// Scores the moves of the players without the ball while their team has it.
/// </summary>
public class AIAttackTactic_PositionCalculator
{
	/// <summary>
	/// Scores a move only for a player who stands offside now, judged from his own ball player's
	/// square, and whose target square is not offside. The added 1 keeps even a zero position score
	/// above the 0 that rejects a move.
	/// </summary>
	public static float PositionAction_Offside(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Leave Offside";

		Player player = moveAction.player;
		if (!IsOffside(moveAction.board, player, player.index) || IsOffside(moveAction.board, player, moveAction.moveToIndex))
		{
			return 0f;
		}

		return 1f + AIHelper.RetrievePositionScore(moveAction.board, player, moveAction.moveToIndex);
	}

	public static float PositionAction(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Position";

		Player player = moveAction.player;
		if (IsOffside(moveAction.board, player, moveAction.moveToIndex))
		{
			return 0f;
		}

		// The target is taken only when its position score beats the current square's. Equal
		// scores give 0, so the player never moves for no gain.
		float currentScore = AIHelper.RetrievePositionScore(moveAction.board, player, player.index);
		float moveToScore = AIHelper.RetrievePositionScore(moveAction.board, player, moveAction.moveToIndex);
		return moveToScore > currentScore ? moveToScore : 0f;
	}

	public static float PositionActionDesperate(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Position Desperate";

		Player player = moveAction.player;
		if (IsOffside(moveAction.board, player, moveAction.moveToIndex))
		{
			return 0f;
		}

		// The score is just the forward squares the move gains as RuleManager counts them for this
		// team's side, so any non-offside forward step counts.
		return RuleManager.NumForwardSquares(player.index, moveAction.moveToIndex, player.team.isTeamOnLeft);
	}

	/// <summary>
	/// Offside is always judged against the square of the own team's ball player.
	/// </summary>
	private static bool IsOffside(Board board, Player player, SquareIndex index)
	{
		return RuleManager.IsIndexOffside(board, player.team, player.team.playerWithTheBall.index, index);
	}
}
