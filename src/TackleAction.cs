/*
 * Candidate tackle on the ball holder by one tackler with a chosen tackle ability; Execute
 * forwards the action to the controller's DoTackle.
 */
using UnityEngine;

public class TackleAction : AIAction
{
	public Player tackler { get; private set; }
	public Player dribbler { get; private set; }
	public string abilityId { get; private set; }

	public TackleAction (Board board, Player tackler, Player dribbler, string abilityId) : base (board)
	{
		this.tackler = tackler;
		this.dribbler = dribbler;
		this.abilityId = abilityId;
	}

	public override void Execute (TeamAIController aiController)
	{
		aiController.DoTackle (this);
	}

	/// <summary>
	/// Logs ability id, score and both players' short names.
	/// </summary>
	public override void PrintDebug ()
	{
		Debug.Log ("TACKLE - "+this.abilityId+" ("+score+"):  TACKLER (" + tackler.playerConfig.ShortName+") - DRIBBLER ("+dribbler.playerConfig.ShortName+")");
	}
}
