/*
 * Shoot step of the action menu. Show lists the shoot abilities and makes a ShootArrow, whose
 * click and cancel are forwarded as events. updateMenu lists the block rate of each opponent on
 * the arrow's shot squares. Accept builds ShootData with a roll of shoot parameter plus ability
 * power.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu: picks the shot target with a ShootArrow, lists the opponents who can block the shot
/// and builds the ShootData.
/// </summary>
public class ActionShootMenu : ActionKickMenu
{
	public GameObject shootArrowPrefab;

	public event Action<SquareIndex> OnAccept;
	public event Action OnCancel;

	public List<Player> opponentList { get; private set; }

	private ShootArrow shootArrow;

	public void Show(Board board, Player player)
	{
		InitAbilities(board, player, AbilityType.Shoot);

		shootArrow = Instantiate(shootArrowPrefab).GetComponent<ShootArrow>();
		shootArrow.onClick = index => { if (OnAccept != null) OnAccept(index); };
		shootArrow.onCancel = () => { if (OnCancel != null) OnCancel(); };
		shootArrow.Init(board, player, this);
	}

	public void Hide()
	{
		if (shootArrow != null)
		{
			shootArrow.RemoveArrow();
			shootArrow = null;
		}
		HideBlockers();
		gameObject.SetActive(false);
	}

	protected override void OnAbilityChanged()
	{
		shootArrow.UpdateData();
	}

	public void updateMenu(List<Player> opponentList)
	{
		this.opponentList = opponentList;
		ShowBlockers(opponentList, player.ShootParam, shootArrow.indexList);
	}

	public void Accept(Action<ShootData> onAccept)
	{
		ShootData shootData = new ShootData();
		shootData.shooter = player;
		// The keeper is always the opponent team's GK. The target square is read straight from the
		// arrow when the shot is accepted, unlike the pass menu, which keeps the last square given
		// to it.
		shootData.keeper = player.team.opponentTeam.GK;
		shootData.shootToIndex = shootArrow.currentIndex;
		shootData.abilityData = currentAbility;
		shootData.shootRandomValue = new ActionMenuRandomParamValue(player.ShootParam + currentAbility.power, player.team);

		onAccept(shootData);
	}
}
