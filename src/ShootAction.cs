/*
 * Candidate shot by shooter toward one active target square with a chosen shoot ability; Execute
 * forwards the action to the controller's Shoot.
 */
using UnityEngine;

public class ShootAction : AIAction
{
	public Player shooter;
	public AbilityData abilityData;
	public SquareIndex shootIndex;

	public ShootAction (Board board, Player shooter, AbilityData abilityData, SquareIndex shootIndex) : base (board)
	{
		this.shooter = shooter;
		this.abilityData = abilityData;
		this.shootIndex = shootIndex;
	}

	public override void Execute (TeamAIController aiController)
	{
		aiController.Shoot (this);
	}

	/// <summary>
	/// Logs score, target square and shooter.
	/// </summary>
	public override void PrintDebug ()
	{
		Debug.Log ("SHOOT ("+this.score+"): INDEX ("+shootIndex+") - SHOOTER ("+shooter.playerConfig.ShortName+")");
	}
}
