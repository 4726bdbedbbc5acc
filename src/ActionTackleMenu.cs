/*
 * Tackle picker: Accept builds random tackle data with this player tackling the opponent under the
 * cursor.
 */
using System;

public class ActionTackleMenu : ActionTackleOrDribbleMenu
{
	protected override bool IsTackle { get { return true; } }

	public void Accept(Action<TackleData> onAccept)
	{
		onAccept(TackleController.CreateRandomTackleData(board, player, RetrieveOpponent(), currentAbility.id));
	}
}
