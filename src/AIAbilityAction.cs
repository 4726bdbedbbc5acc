/*
 * Wraps one candidate special-ability use by a player at a target square; when chosen, Execute
 * bundles player, square and ability into CastAbilityData and hands it to the team controller's
 * CastAbility.
 */
using UnityEngine;

public class AIAbilityAction : AIAction 
{
	public Player player { get; private set; }
	public SquareIndex index { get; private set; }
	public AbilityData abilityData { get; private set; }

	public AIAbilityAction (Board board, Player player, SquareIndex index, AbilityData abilityData) : base (board)
	{
		this.player = player;
		this.index = index;
		this.abilityData = abilityData;
	}

	public override void Execute (TeamAIController aiController)
	{
		var castAbilityData = new CastAbilityData( player, index, abilityData );
		aiController.CastAbility (player, castAbilityData);
	}

	public override void PrintDebug ()
	{
		Debug.Log ("ABILITY ("+score+"):  ID ("+abilityData.id+") - PLAYER ("+player.playerConfig.ToString()+")");
	}
}
