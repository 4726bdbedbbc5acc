/// <summary>
/// Scores the moves of the defenders back towards their regular position while their team attacks.
/// </summary>
public class AIDefenceTactic_MoveCalculator
{
	public static float MoveAction(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Defence Move";

		Player player = moveAction.player;
		if (!player.isDF)
		{
			return 0f;
		}

		SquareIndex regularIndex = player.RetrieveRegularIndex();
		float currentDistance = moveAction.board.RetrieveHeuristicIndexDistance(player.index, regularIndex);
		float moveToDistance = moveAction.board.RetrieveHeuristicIndexDistance(moveAction.moveToIndex, regularIndex);
		return currentDistance - moveToDistance;
	}
}
