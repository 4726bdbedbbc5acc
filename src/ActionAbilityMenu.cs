using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the PlayerActionMenu parts where the player uses one of his available abilities of a type;
/// the abilityButton cycles through them.
/// </summary>
public abstract class ActionAbilityMenu : MonoBehaviour
{
	public PadButton abilityButton;

	public AbilityData currentAbility { get; private set; }

	protected Board board;
	protected Player player;
	protected List<AbilityData> abilityList;

	protected virtual void Awake()
	{
		abilityButton.onClick += SelectNextAbility;
	}

	protected void InitAbilities(Board board, Player player, string abilityType)
	{
		this.board = board;
		this.player = player;

		abilityList = new List<AbilityData>();
		foreach (UserPlayerAbility playerAbility in player.playerConfig.playerCondition.RetrieveAbilities(abilityType, false))
		{
			AbilityData abilityData = AbilityDatabase.RetrieveAbilityData(playerAbility.abilityId);
			if (player.IsSpecialAbilityAvailable(abilityData))
			{
				abilityList.Add(abilityData);
			}
		}

		gameObject.SetActive(true);
		SetAbility(abilityList.Count > 0 ? abilityList[0] : null);
	}

	public void SelectNextAbility()
	{
		int index = Norvatec.Util.Functions.WrappedIncrease(abilityList.IndexOf(currentAbility), 1, 0, abilityList.Count - 1);
		SetAbility(abilityList[index]);
		OnAbilityChanged();
	}

	protected abstract void OnAbilityChanged();

	private void SetAbility(AbilityData abilityData)
	{
		currentAbility = abilityData;
		abilityButton.SetActive(abilityList.Count > 1);
		if (abilityData != null)
		{
			abilityButton.SetText(abilityData.name.ToUpper());
		}
	}
}
