/*
 * Works out action success rates from a player's kick or tackle param against the opposing params.
 * Kick power is the param plus the ability's power, minus a loss for each square on the line. Pass
 * and shot rates start from a base value, and each opponent returned as a blocker multiplies that
 * value by the chance of the power beating that blocker.
 */
using System.Collections.Generic;

/// <summary>
/// Success rates (0-100) of the actions, worked out from the players' params the way the action menus roll them.
/// </summary>
public class RateCalculator
{
	/// <summary>
	/// Power lost for each square the ball crosses, so longer lines are easier to block.
	/// </summary>
	const int PowerLossPerSquare = 10;
	const float MinRate = 1f;

	public static int calculateTackleSuccessRate (Board board, Player tackler, Player dribbler)
	{
		// Truncated to int; e.g. tackle 60 against dribble 40 gives 60*100/(60+40) = 60.
		return (int)RetrieveWinRate (tackler.TackleParam, dribbler.DribbleParam);
	}

	public static List<Player> RetrieveBlockOpponentListByAbility (Board board, Player kicker, List<SquareIndex> indexList, AbilityData abilityData, bool forceTeamReceiver)
	{
		// Pass abilities ask for pass blockers; any other ability type is treated as a shot.
		if (abilityData.type == AbilityType.Pass) {
			return board.RetrieveOpponentListOnPass (indexList, kicker, abilityData, forceTeamReceiver);
		}
		return board.RetrieveOpponentListOnShoot (indexList, abilityData, kicker);
	}

	public static float RetrievePassSuccessRateNonZero (Board board, SquareIndex fromIndex, SquareIndex toIndex, Player passer, string abilityId, bool forceTeamReceiver)
	{
		var abilityData = AbilityDatabase.RetrieveAbilityData (abilityId);
		var indexList = board.RetrieveSquareListInLine (fromIndex, toIndex);
		var power = RetrieveKickPower (passer.PassParam, abilityData, indexList);

		// A pass with no power left starts at MinRate, not zero. For example, power 50 and one
		// blocker with block 50 give 100 * 50/100 = 50.
		var rate = power > 0 ? 100f : MinRate;
		foreach (var blocker in RetrieveBlockOpponentListByAbility (board, passer, indexList, abilityData, forceTeamReceiver)) {
			rate *= RetrieveWinRate (power, blocker.BlockParam) / 100f;
		}
		// The result never falls below 1, even when the blockers push the product toward 0.
		return UnityEngine.Mathf.Max (rate, MinRate);
	}

	public static float RetrieveShotSuccessRate (Board board, List<SquareIndex> shootLineSquareList, SquareIndex shootSquareIndex, Player shooter, string abilityId)
	{
		var abilityData = AbilityDatabase.RetrieveAbilityData (abilityId);
		var power = RetrieveKickPower (shooter.ShootParam, abilityData, shootLineSquareList);

		// The goalkeeper's save param is the first opponent; e.g. power 60 against save 40 starts
		// at 60. This rate has no MinRate floor, so a shot with no power returns 0.
		var rate = RetrieveWinRate (power, shooter.team.opponentTeam.GK.SaveParam);
		foreach (var blocker in board.RetrieveOpponentListOnShoot (shootLineSquareList, abilityData, shooter)) {
			rate *= RetrieveWinRate (power, blocker.BlockParam) / 100f;
		}
		return rate;
	}

	/// <summary>
	/// The chance of a player on the line of a pass or shot to block the ball.
	/// </summary>
	public static int RetrieveBlockRate (int kickParam, AbilityData abilityData, List<SquareIndex> indexList, Player blocker)
	{
		// The complement of the kick's win rate; e.g. a win rate of 70 gives a block rate of 30.
		return 100 - (int)RetrieveWinRate (RetrieveKickPower (kickParam, abilityData, indexList), blocker.BlockParam);
	}

	static int RetrieveKickPower (int kickParam, AbilityData abilityData, List<SquareIndex> indexList)
	{
		// For example, pass 80 plus ability 20 over 3 squares gives 80 + 20 - 30 = 70. The result
		// can go negative.
		return kickParam + abilityData.power - indexList.Count * PowerLossPerSquare;
	}

	static float RetrieveWinRate (int power, int opponentPower)
	{
		// A power of zero or less always loses, which also avoids dividing by zero when both sides
		// are 0.
		if (power <= 0) {
			return 0;
		}
		// A negative opponent param counts as 0, so any positive power then wins 100.
		return power * 100f / (power + UnityEngine.Mathf.Max (opponentPower, 0));
	}
}
