/*
 * Candidate pass from passer to a target square, with receiver as the teammate there; free-kick
 * passes to an empty square leave receiver null.
 */
using UnityEngine;

public class PassAction : AIAction
{
	public Player passer;
	public Player receiver;
	public SquareIndex passIndex;
	public AbilityData abilityData;

	public PassAction (Board board, Player passer, Player receiver, AbilityData abilityData, SquareIndex passIndex) : base (board)
	{
		this.passer = passer;
		this.receiver = receiver;
		this.abilityData = abilityData;
		this.passIndex = passIndex;
	}

	/// <summary>
	/// Execution hands the whole action to the controller's Pass.
	/// </summary>
	public override void Execute (TeamAIController aiController)
	{
		aiController.Pass (this);
	}

	public override void PrintDebug ()
	{
		Debug.Log ("PASS (" + this.score + "): INDEX (" + this.passIndex + ") - PASSER (" + passer.playerConfig.ShortName + ") - RECEIVER (" + receiver.playerConfig.ShortName + ")");
	}
}
