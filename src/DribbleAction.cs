/*
 * Candidate dribble by the ball holder past one tackler with a chosen dribble ability; Execute
 * forwards the whole action to the controller's DoDribble.
 */
using UnityEngine;

public class DribbleAction : AIAction
{
	public Player dribbler { get; private set; }
	public Player tackler { get; private set; }
	public string abilityId { get; private set; }

	public DribbleAction (Board board, Player dribbler, Player tackler, string abilityId) : base (board)
	{
		this.dribbler = dribbler;
		this.tackler = tackler;
		this.abilityId = abilityId;
	}

	public override void Execute (TeamAIController aiController)
	{
		aiController.DoDribble (this);
	}

	/// <summary>
	/// Logs ability id, score and both players' short names.
	/// </summary>
	public override void PrintDebug ()
	{
		Debug.Log ("DRIBBLE - "+this.abilityId+" ("+score+"):  DRIBBLER (" + dribbler.playerConfig.ShortName+") - TACKLER ("+tackler.playerConfig.ShortName+")");
	}
}
