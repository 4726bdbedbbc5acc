/// <summary>
/// Scores the moves towards a loose ball: taking it, or else the closest player who can move getting nearer.
/// </summary>
public class AIRecoverLooseBallTactic_MoveCalculator
{
	public static float MoveAction(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Recover Loose Ball";

		Board board = moveAction.board;
		Player player = moveAction.player;
		SquareIndex ballIndex = board.ball.Index;
		float currentDistance = board.RetrieveHeuristicIndexDistance(player.index, ballIndex);

		if (moveAction.moveToIndex == ballIndex)
		{
			return 100f - currentDistance;
		}

		foreach (Player otherPlayer in player.team.FieldPlayerList)
		{
			if (otherPlayer != player && otherPlayer.CanMove && board.RetrieveHeuristicIndexDistance(otherPlayer.index, ballIndex) < currentDistance)
			{
				return 0f;
			}
		}

		return currentDistance - board.RetrieveHeuristicIndexDistance(moveAction.moveToIndex, ballIndex);
	}
}
