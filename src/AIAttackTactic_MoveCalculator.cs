/// <summary>
/// Scores the forward runs of the midfielders and forwards without the ball to squares the ball player can pass to.
/// </summary>
public class AIAttackTactic_MoveCalculator
{
	public static float MoveAction(AIAction aiAction)
	{
		MoveAction moveAction = (MoveAction)aiAction;
		moveAction.moveType = "Attack Move";

		Player player = moveAction.player;
		Player ballPlayer = player.team.playerWithTheBall;

		if (player.isDF
			|| RuleManager.IsIndexOffside(moveAction.board, player.team, ballPlayer.index, moveAction.moveToIndex)
			|| !moveAction.board.CanPassToIndex(ballPlayer.index, moveAction.moveToIndex, ballPlayer.PassNumSquares))
		{
			return 0f;
		}

		return RuleManager.NumForwardSquares(player.index, moveAction.moveToIndex, player.team.isTeamOnLeft);
	}
}
