/*
 * Holds constant weights for cut, mark, block and position moves. It turns a computed tackle
 * success rate into a tackle score.
 */
using UnityEngine;

public class MarkAndBlockTactic
{
	public const float MoveToCut = 8f;
	public const float MoveToMark = 8f;
	public const float MoveToBlock = 6f;
	public const float MoveToPosition = 10f;

	public const int TackleMinRate = 25;

	public static float RetrieveTackleScore(Board board, Player tackler, Player dribbler)
	{
		int tackleRate = RateCalculator.calculateTackleSuccessRate (board, tackler, dribbler);
		// Rates below 25 score 0, e.g. 24 gives 0 while 25 is returned unchanged.
		if (tackleRate < TackleMinRate) 
		{
			return 0;
		}

		return tackleRate;
	}
}
