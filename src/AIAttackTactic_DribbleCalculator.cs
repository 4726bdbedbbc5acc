/// <summary>
/// Scores the moves and dribbles of the ball player: the better position he reaches, weighed by the chance
/// of getting past the opponents on the way (halved with the last move, which leaves none to pass or shoot).
/// </summary>
public class AIAttackTactic_DribbleCalculator
{
	const float LastMoveModifier = 0.5f;

	public static float MoveAndDribbleAction(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Move And Dribble";

		Player player = moveAction.player;
		float score = RetrievePositionGain(moveAction.board, player, moveAction.moveToIndex);
		foreach (Player tackler in moveAction.opponentList)
		{
			score *= RetrieveDribbleRate(moveAction.board, player, tackler);
		}
		return score;
	}

	public static float DribbleAction(AIAction aiAction)
	{
		DribbleAction dribbleAction = (DribbleAction)aiAction;

		float score = RetrievePositionGain(dribbleAction.board, dribbleAction.dribbler, dribbleAction.tackler.index);
		return score * RetrieveDribbleRate(dribbleAction.board, dribbleAction.dribbler, dribbleAction.tackler);
	}

	private static float RetrievePositionGain(Board board, Player player, SquareIndex index)
	{
		float currentScore = AIHelper.RetrievePositionScore(board, player, player.index);
		float score = AIHelper.RetrievePositionScore(board, player, index);
		if (score <= currentScore)
		{
			return 0f;
		}
		return player.numMoves > 1 ? score : score * LastMoveModifier;
	}

	private static float RetrieveDribbleRate(Board board, Player dribbler, Player tackler)
	{
		return 1f - RateCalculator.calculateTackleSuccessRate(board, tackler, dribbler) / 100f;
	}
}
