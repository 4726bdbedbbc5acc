using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu shown when an opponent blocks the ball: rolls the block against the ball's power,
/// shows the roll on the blocker's row and ends once the roll is shown.
/// </summary>
public class ActionAutoBlockMenu : MonoBehaviour
{
	const float ResultDuration = 0.5f;

	public GameObject blockerItemPrefab;

	public event Action<bool, int, InflictedStatusResult> OnMenuEnd;

	private PlayerListActionMenuItem blockerItem;

	public void Show(Board board, Player blocker, Player kicker)
	{
		gameObject.SetActive(true);
		blockerItem = Instantiate(blockerItemPrefab, transform).GetComponent<PlayerListActionMenuItem>();
		blockerItem.Init(blocker, LocalisationManager.Retrieve("block").ToUpper(), blocker.BlockParam, ColorPalette.red, false);

		ActionMenuRandomParamValue blockRandomValue = new ActionMenuRandomParamValue(blocker.BlockParam, blocker.team);
		int blockPower = blockRandomValue.randomValue;
		bool success = blockPower >= board.ball.power;
		InflictedStatusResult inflictedStatusResult = success ? new InflictedStatusResult() : PlayerStatusManager.RetrieveHasInflictedStatus(board.ball.currentAbility.status, blocker);

		blocker.StartRandomValue(blockRandomValue);
		StartCoroutine(EndMenu(success, blockPower, inflictedStatusResult));
	}

	public void Hide()
	{
		Destroy(blockerItem.gameObject);
		gameObject.SetActive(false);
	}

	IEnumerator EndMenu(bool success, int blockPower, InflictedStatusResult inflictedStatusResult)
	{
		yield return new WaitForSeconds(AnimatedNumber.rollDuration + ResultDuration);

		if (OnMenuEnd != null)
		{
			OnMenuEnd(success, blockPower, inflictedStatusResult);
		}
	}
}
