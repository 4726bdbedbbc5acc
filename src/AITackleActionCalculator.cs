/// <summary>
/// Scores a tackle action with MarkAndBlockTactic's tackle score; CalculateTackleScore gives the
/// same score without an action.
/// </summary>
public class AITackleActionCalculator
{
	public static float TackleAction(AIAction aiAction)
	{
		TackleAction tackleAction = (TackleAction)aiAction;
		return CalculateTackleScore(tackleAction.board, tackleAction.tackler, tackleAction.dribbler);
	}

	public static float CalculateTackleScore(Board board, Player tackler, Player dribbler)
	{
		return MarkAndBlockTactic.RetrieveTackleScore(board, tackler, dribbler);
	}
}
