/// <summary>
/// Scores the safe passes tried when no attack action was found.
/// </summary>
public class AIPassActionCalculator
{
	// A pass to a team mate in a better position than the passer, weighed by its success rate.
	public static float PassAction_Position(AIAction aiAction)
	{
		PassAction passAction = (PassAction)aiAction;
		Board board = passAction.board;

		float passerScore = AIHelper.RetrievePositionScore(board, passAction.passer, passAction.passer.index);
		float receiverScore = AIHelper.RetrievePositionScore(board, passAction.receiver, passAction.passIndex);
		if (receiverScore <= passerScore)
		{
			return 0f;
		}

		return receiverScore * RetrievePassRate(passAction) / 100f;
	}

	// A pass that takes the ball away from opponents pressing the passer to a team mate nobody presses.
	public static float PassAction_Defence(AIAction aiAction)
	{
		PassAction passAction = (PassAction)aiAction;
		Board board = passAction.board;
		Team opponentTeam = passAction.passer.team.opponentTeam;

		if (board.RetrieveAdjacentPlayerList(passAction.passer.index, opponentTeam).Count == 0
			|| board.RetrieveAdjacentPlayerList(passAction.passIndex, opponentTeam).Count > 0)
		{
			return 0f;
		}

		return RetrievePassRate(passAction) / 10f;
	}

	private static float RetrievePassRate(PassAction passAction)
	{
		return RateCalculator.RetrievePassSuccessRateNonZero(passAction.board, passAction.passer.index, passAction.passIndex, passAction.passer, passAction.abilityData.id, false);
	}
}
