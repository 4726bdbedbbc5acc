/*
 * Pass step of the action menu. Show lists the pass abilities and makes a PassArrow, whose click
 * and cancel are forwarded as OnAccept and OnCancel. UpdateMenu stores the aimed square and the
 * opponents on the line and lists their block rates. Accept builds PassData from the last stored
 * square.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu: picks the pass target with a PassArrow, lists the opponents who can cut the pass
/// and builds the PassData.
/// </summary>
public class ActionPassMenu : ActionKickMenu
{
	public GameObject passArrowPrefab;

	public event Action<SquareIndex> OnAccept;
	public event Action OnCancel;

	public List<Player> opponentList { get; private set; }

	private SquareIndex passToIndex;
	private PassArrow passArrow;

	public void Show(Board board, Player player)
	{
		InitAbilities(board, player, AbilityType.Pass);

		passArrow = Instantiate(passArrowPrefab).GetComponent<PassArrow>();
		passArrow.onClick = index => { if (OnAccept != null) OnAccept(index); };
		passArrow.onCancel = () => { if (OnCancel != null) OnCancel(); };
		passArrow.Init(board, player, this);
	}

	public void Hide()
	{
		if (passArrow != null)
		{
			passArrow.RemoveArrow();
			passArrow = null;
		}
		HideBlockers();
		gameObject.SetActive(false);
	}

	protected override void OnAbilityChanged()
	{
		// Hands the arrow the square it already has again, so only the ability differs.
		passArrow.SetIndex(passArrow.currentIndex);
	}

	public void UpdateMenu(SquareIndex passToIndex, List<Player> opponentList)
	{
		this.passToIndex = passToIndex;
		this.opponentList = opponentList;
		ShowBlockers(opponentList, player.PassParam, board.RetrieveSquareListInLine(player.index, passToIndex));
	}

	public void Accept(Action<PassData> onAccept)
	{
		PassData passData = new PassData();
		passData.passer = player;
		passData.passToIndex = passToIndex;
		passData.abilityData = currentAbility;
		// The roll is made at accept time from the pass parameter plus the power of the chosen
		// ability. For example, pass 40 with power 10 rolls between 50 times each GameConfig
		// factor.
		passData.passRandomValue = new ActionMenuRandomParamValue(player.PassParam + currentAbility.power, player.team);

		onAccept(passData);
	}
}
