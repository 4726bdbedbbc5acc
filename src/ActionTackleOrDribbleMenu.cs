/*
 * Shared picker for tackling and dribbling; the subclass chooses which through IsTackle. Show
 * lists the matching abilities and makes a cursor whose clicks and cancels are forwarded as
 * events. A new ability is passed to the cursor.
 */
using System;
using UnityEngine;

/// <summary>
/// Part of the PlayerActionMenu: picks the opponent to tackle or dribble with a TackleAndDribbleCursor.
/// </summary>
public abstract class ActionTackleOrDribbleMenu : ActionAbilityMenu
{
	public GameObject cursorPrefab;

	public event Action<SquareIndex> OnAccept;
	public event Action OnCancel;

	private TackleAndDribbleCursor cursor;

	protected abstract bool IsTackle { get; }

	public void Show(Board board, Player player)
	{
		InitAbilities(board, player, IsTackle ? AbilityType.Tackle : AbilityType.Dribble);

		cursor = Instantiate(cursorPrefab).GetComponent<TackleAndDribbleCursor>();
		cursor.OnClick += index => { if (OnAccept != null) OnAccept(index); };
		cursor.OnCancel += () => { if (OnCancel != null) OnCancel(); };
		cursor.Init(board, player, currentAbility, IsTackle);
	}

	public void Hide()
	{
		if (cursor != null)
		{
			cursor.RemoveArrow();
			cursor = null;
		}
		gameObject.SetActive(false);
	}

	protected override void OnAbilityChanged()
	{
		cursor.UpdateAbility(currentAbility);
	}

	/// <summary>
	/// Returns the player on the cursor's square. It must run before Hide nulls the cursor.
	/// </summary>
	protected Player RetrieveOpponent()
	{
		return board.RetrievePlayerOnSquare(cursor.currentIndex);
	}
}
