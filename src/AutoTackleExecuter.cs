using System;
using System.Collections.Generic;

/// <summary>
/// Checks, on every square a player runs with the ball, whether an adjacent opponent tackles him automatically.
/// </summary>
public class AutoTackleExecuter
{
	/// <summary>
	/// A tackle that fails by less than the dribble value divided by this is a foul: a near miss catches the dribbler.
	/// </summary>
	private const int FoulDivider = 10;

	private Match match;
	private Board board;

	public AutoTackleExecuter (PlayerActionMenu actionMenu, Match match, Board board) {
		this.match = match;
		this.board = board;
	}

	public void CheckForTackle (Player dribbler, Action<Player, TackleResult> onEndAction) {
		AbilityData tackleAbilityData = AbilityDatabase.RetrieveAbilityData("tackle");
		AbilityData dribbleAbilityData = AbilityDatabase.RetrieveAbilityData("dribble");

		List<Player> tacklerList = board.RetrieveOpponentListOnMove(new List<SquareIndex> { dribbler.index }, dribbler);
		if (tacklerList.Count == 0) {
			onEndAction(null, new TackleResult(TackleResult.Result.Lose, null, dribbler, null, null, tackleAbilityData, dribbleAbilityData));
			return;
		}

		Player tackler = tacklerList[0];
		ActionMenuRandomParamValue tackleRand = new ActionMenuRandomParamValue(tackler.TackleParam, tackler.team);
		ActionMenuRandomParamValue dribbleRand = new ActionMenuRandomParamValue(dribbler.DribbleParam, dribbler.team);
		TackleResult.Result result = RetrieveTackleResult(tackler, tackleRand.randomValue, dribbleRand.randomValue);
		TackleResult tackleResult = new TackleResult(result, tackler, dribbler, tackleRand, dribbleRand, tackleAbilityData, dribbleAbilityData);

		TackleController tackleController = new TackleController(match, board, tackler, dribbler);
		tackleController.Tackle(tackleAbilityData, dribbleAbilityData, dribbler.index, new List<SquareIndex>(), true, tackleResult, (TackleResult r) => onEndAction(tackler, r));
	}

	public static TackleResult.Result RetrieveTackleResult (Player tackler, int tackleRand, int dribbleRand) {
		if (tackleRand > dribbleRand) {
			return TackleResult.Result.Win;
		}
		if (tackleRand < dribbleRand && (dribbleRand - tackleRand) * FoulDivider < dribbleRand) {
			return tackler.HasYellowCard ? TackleResult.Result.RedCard : TackleResult.Result.YellowCard;
		}
		return TackleResult.Result.Lose;
	}
}
