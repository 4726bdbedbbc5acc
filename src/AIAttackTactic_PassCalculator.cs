/// <summary>
/// Scores the passes of the ball player: forward passes in attack, any safe pass when desperate, and the free kick.
/// </summary>
public class AIAttackTactic_PassCalculator
{
	const float MinPassRate = 50f;

	// A forward pass to a team mate in a better position, weighed by its success rate.
	public static float PassAction(AIAction aiAction)
	{
		PassAction passAction = (PassAction)aiAction;
		Board board = passAction.board;
		Player passer = passAction.passer;

		float rate = RetrievePassRate(passAction);
		if (rate < MinPassRate || RuleManager.NumForwardSquares(passer.index, passAction.passIndex, passer.team.isTeamOnLeft) <= 0)
		{
			return 0f;
		}

		float passerScore = AIHelper.RetrievePositionScore(board, passer, passer.index);
		float receiverScore = AIHelper.RetrievePositionScore(board, passAction.receiver, passAction.passIndex);
		return receiverScore > passerScore ? receiverScore * rate / 100f : 0f;
	}

	// Any pass that gets the ball away, the safest first.
	public static float PassActionDesperate(AIAction aiAction)
	{
		return RetrievePassRate((PassAction)aiAction);
	}

	// The free kick may go to an empty square: passes to a team mate and forward passes score higher.
	public static float FreeKickPass(AIAction aiAction)
	{
		PassAction passAction = (PassAction)aiAction;
		Player passer = passAction.passer;

		float score = RetrievePassRate(passAction) + RuleManager.NumForwardSquares(passer.index, passAction.passIndex, passer.team.isTeamOnLeft);
		return passAction.receiver != null ? score * 2f : score;
	}

	private static float RetrievePassRate(PassAction passAction)
	{
		return RateCalculator.RetrievePassSuccessRateNonZero(passAction.board, passAction.passer.index, passAction.passIndex, passAction.passer, passAction.abilityData.id, false);
	}
}
