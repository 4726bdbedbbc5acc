/// <summary>
/// Scores casting an "ability" type ability: a barrier on the line between the opponent ball player and the own goal,
/// a status ability on a player who has not got its status yet (regenerate only below half SP).
/// </summary>
public class AIAttackTactic_AbilityCalculator
{
	const float AbilityScore = 5f;

	public static float AbilityAction(AIAction aiAction)
	{
		AIAbilityAction abilityAction = (AIAbilityAction)aiAction;
		Board board = abilityAction.board;
		Player player = abilityAction.player;
		AbilityData abilityData = abilityAction.abilityData;

		if (abilityData.id == SkillId.Barrier)
		{
			if (!player.team.opponentTeam.hasTheBall || !board.CanCastBarrierAbilityOnIndex(abilityAction.index))
			{
				return 0f;
			}

			SquareIndex goalIndex = board.RetrieveGoalSquareIndex(player.team.isTeamOnLeft);
			bool isOnShotLine = board.RetrieveSquareListInLine(player.team.opponentTeam.playerWithTheBall.index, goalIndex).Contains(abilityAction.index);
			return isOnShotLine ? AbilityScore : 0f;
		}

		if (player.HasStatus(abilityData.status))
		{
			return 0f;
		}

		if (abilityData.id == SkillId.Regenerate)
		{
			PlayerCondition condition = player.playerConfig.playerCondition;
			TeamConfig teamConfig = player.team.teamConfig;
			if (condition.SP * 2 > condition.RetrieveMaxSP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier))
			{
				return 0f;
			}
		}

		return AbilityScore;
	}
}
