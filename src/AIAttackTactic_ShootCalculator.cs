using System.Collections.Generic;

/// <summary>
/// Scores a shot by its success rate; below MinShotRate the AI rather keeps the ball, unless it skipped its last turn.
/// </summary>
public class AIAttackTactic_ShootCalculator
{
	const float MinShotRate = 25f;

	public static float ShootAction(AIAction aiAction)
	{
		ShootAction shootAction = (ShootAction)aiAction;
		Board board = shootAction.board;

		List<SquareIndex> indexList = board.RetrieveIndexListInShot(shootAction.abilityData, shootAction.shooter.index, shootAction.shootIndex);
		if (indexList.Exists(board.HasSquareBarrier))
		{
			return 0f;
		}

		float rate = RateCalculator.RetrieveShotSuccessRate(board, indexList, shootAction.shootIndex, shootAction.shooter, shootAction.abilityData.id);
		float minRate = AIMoveExecuter.actionGenerationStateData.hasSkippedTurn ? 0f : MinShotRate;
		return rate >= minRate ? rate : 0f;
	}
}
