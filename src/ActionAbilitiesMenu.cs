/*
 * Drives the ability step of the action menu. Show lists the castable abilities and places a
 * cursor if there is one. Changing the ability swaps the cursor. Accept packs the player, the
 * cursor square and the ability into CastAbilityData for OnAccept, and Cancel raises OnCancel;
 * both remove the cursor first.
 */
using System;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu: casts the player's "ability" type abilities, picking the square with
/// an AbilityCursor (or a BarrierCursor for the barrier).
/// </summary>
public class ActionAbilitiesMenu : ActionAbilityMenu
{
	public GameObject abilityCursorPrefab;
	public GameObject barrierCursorPrefab;

	public event Action<CastAbilityData> OnAccept;
	public event Action OnCancel;

	/// <summary>
	/// Only one cursor exists at a time: ShowCursor removes the old arrow before it makes a new
	/// one.
	/// </summary>
	private BaseArrow cursor;

	public void Show(Board board, Player player)
	{
		InitAbilities(board, player, AbilityType.Ability);
		if (currentAbility != null)
		{
			ShowCursor();
		}
	}

	public void Hide()
	{
		RemoveCursor();
		gameObject.SetActive(false);
	}

	protected override void OnAbilityChanged()
	{
		ShowCursor();
	}

	public void Accept()
	{
		// Built before RemoveCursor, because the cursor's square is read here and the field is
		// nulled afterwards.
		CastAbilityData castAbilityData = new CastAbilityData(player, cursor.currentIndex, currentAbility);
		RemoveCursor();

		if (OnAccept != null)
		{
			OnAccept(castAbilityData);
		}
	}

	public void Cancel()
	{
		RemoveCursor();

		if (OnCancel != null)
		{
			OnCancel();
		}
	}

	void ShowCursor()
	{
		RemoveCursor();

		if (currentAbility.id == SkillId.Barrier)
		{
			BarrierCursor barrierCursor = Instantiate(barrierCursorPrefab).GetComponent<BarrierCursor>();
			barrierCursor.init(board, player, this);
			cursor = barrierCursor;
		}
		else
		{
			AbilityCursor abilityCursor = Instantiate(abilityCursorPrefab).GetComponent<AbilityCursor>();
			abilityCursor.init(board, player, this);
			cursor = abilityCursor;
		}
	}

	void RemoveCursor()
	{
		if (cursor != null)
		{
			cursor.RemoveArrow();
			cursor = null;
		}
	}
}
