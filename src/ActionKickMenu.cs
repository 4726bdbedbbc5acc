using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the pass and shoot parts of the PlayerActionMenu: lists the opponents who can block the ball on its line,
/// each with his chance to block it.
/// </summary>
public abstract class ActionKickMenu : ActionAbilityMenu
{
	public GameObject blockerItemPrefab;
	public RectTransform blockerListContent;

	private List<PlayerListActionMenuItem> blockerItemList = new List<PlayerListActionMenuItem>();

	protected void ShowBlockers(List<Player> blockerList, int kickParam, List<SquareIndex> indexList)
	{
		HideBlockers();
		foreach (Player blocker in blockerList)
		{
			PlayerListActionMenuItem blockerItem = Instantiate(blockerItemPrefab).GetComponent<PlayerListActionMenuItem>();
			blockerItem.Init(blocker, LocalisationManager.Retrieve("block").ToUpper(), RateCalculator.RetrieveBlockRate(kickParam, currentAbility, indexList, blocker), ColorPalette.red, true);
			blockerItemList.Add(blockerItem);
		}
		Custom.CustomLayout.CreateVerticalLayout(blockerListContent, blockerItemList, ItemSize, 0f);
	}

	protected void HideBlockers()
	{
		ClearItems(blockerItemList);
	}
}
