/*
 * Dribble picker: Accept builds random dribble data against the opponent under the cursor.
 */
using System;

public class ActionDribbleMenu : ActionTackleOrDribbleMenu
{
	protected override bool IsTackle { get { return false; } }

	public void Accept(Action<DribbleData> onAccept)
	{
		onAccept(DribbleController.CreateRandomDribbleData(board, RetrieveOpponent(), player, currentAbility.id));
	}
}
