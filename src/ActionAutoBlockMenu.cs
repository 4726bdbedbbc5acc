using System;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu shown when an opponent blocks the ball: rolls the block against the ball's power.
/// </summary>
public class ActionAutoBlockMenu : MonoBehaviour
{
	public event Action<bool, int, InflictedStatusResult> OnMenuEnd;

	public void Show(Board board, Player blocker, Player kicker)
	{
		gameObject.SetActive(true);

		int blockPower = new ActionMenuRandomParamValue(blocker.BlockParam, blocker.team).randomValue;
		bool success = blockPower >= board.ball.power;
		InflictedStatusResult inflictedStatusResult = success ? new InflictedStatusResult() : PlayerStatusManager.RetrieveHasInflictedStatus(board.ball.currentAbility.status, blocker);

		if (OnMenuEnd != null)
		{
			OnMenuEnd(success, blockPower, inflictedStatusResult);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
