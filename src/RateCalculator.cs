using System.Collections.Generic;

/// <summary>
/// Success rates (0-100) of the actions, worked out from the players' params the way the action menus roll them.
/// </summary>
public class RateCalculator
{
	const int PowerLossPerSquare = 10;
	const float MinRate = 1f;

	public static int calculateTackleSuccessRate (Board board, Player tackler, Player dribbler)
	{
		return (int)RetrieveWinRate (tackler.TackleParam, dribbler.DribbleParam);
	}

	public static List<Player> RetrieveBlockOpponentListByAbility (Board board, Player kicker, List<SquareIndex> indexList, AbilityData abilityData, bool forceTeamReceiver)
	{
		if (abilityData.type == AbilityType.Pass) {
			return board.RetrieveOpponentListOnPass (indexList, kicker, abilityData, forceTeamReceiver);
		}
		return board.RetrieveOpponentListOnShoot (indexList, abilityData, kicker);
	}

	public static float RetrievePassSuccessRateNonZero (Board board, SquareIndex fromIndex, SquareIndex toIndex, Player passer, string abilityId, bool forceTeamReceiver)
	{
		var abilityData = AbilityDatabase.RetrieveAbilityData (abilityId);
		var indexList = board.RetrieveSquareListInLine (fromIndex, toIndex);
		var power = passer.PassParam + abilityData.power - indexList.Count * PowerLossPerSquare;

		var rate = power > 0 ? 100f : MinRate;
		foreach (var blocker in RetrieveBlockOpponentListByAbility (board, passer, indexList, abilityData, forceTeamReceiver)) {
			rate *= RetrieveWinRate (power, blocker.BlockParam) / 100f;
		}
		return UnityEngine.Mathf.Max (rate, MinRate);
	}

	public static float RetrieveShotSuccessRate (Board board, List<SquareIndex> shootLineSquareList, SquareIndex shootSquareIndex, Player shooter, string abilityId)
	{
		var abilityData = AbilityDatabase.RetrieveAbilityData (abilityId);
		var power = shooter.ShootParam + abilityData.power - shootLineSquareList.Count * PowerLossPerSquare;

		var rate = RetrieveWinRate (power, shooter.team.opponentTeam.GK.SaveParam);
		foreach (var blocker in board.RetrieveOpponentListOnShoot (shootLineSquareList, abilityData, shooter)) {
			rate *= RetrieveWinRate (power, blocker.BlockParam) / 100f;
		}
		return rate;
	}

	static float RetrieveWinRate (int power, int opponentPower)
	{
		if (power <= 0) {
			return 0;
		}
		return power * 100f / (power + UnityEngine.Mathf.Max (opponentPower, 0));
	}
}
