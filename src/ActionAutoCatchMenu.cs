using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu shown when a shot reaches the keeper: rolls the keeper's save against the ball's power.
/// With abilities shown the user picks the save from the list and presses the saveButton; else the save is made at once
/// (an AI keeper uses its strongest available save).
/// </summary>
public class ActionAutoCatchMenu : ActionAbilityMenu
{
	public PadButton saveButton;

	public event Action<SaveResult> OnSave;

	void Awake()
	{
		saveButton.onClick += () => Save(currentAbility);
	}

	public void Show(Board board, Player keeper, Player shooter, bool showAbilities)
	{
		InitAbilities(board, keeper, AbilityType.Save);

		if (!showAbilities)
		{
			Save(keeper.team.isAI ? abilityList.Aggregate((a, b) => b.power > a.power ? b : a) : currentAbility);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	protected override void OnAbilityChanged()
	{
	}

	void Save(AbilityData saveAbility)
	{
		ActionMenuRandomParamValue saveRandomValue = new ActionMenuRandomParamValue(player.SaveParam + saveAbility.power, player.team);
		bool success = saveRandomValue.randomValue >= board.ball.power;

		if (OnSave != null)
		{
			OnSave(new SaveResult(saveAbility, saveRandomValue, success));
		}
	}
}
