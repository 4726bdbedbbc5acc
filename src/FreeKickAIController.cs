using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Controls when a team AI has a free kick.
/// </summary>
public class FreeKickAIController : FreeKickController
{
	
	/// <summary>
	/// The pass is chosen and started during construction, so no further call is needed once the
	/// object exists.
	/// </summary>
	public FreeKickAIController (Game game, Player kicker) : base(game, kicker) {
		CalculatePass();
	}
	
	/// <summary>
	/// Calculates the pass to use for the free kick.
	/// </summary>
	private void CalculatePass () {
		// Resets the AI generation state for the kicker's team before the pass list is generated.
		AIMoveExecuter.actionGenerationStateData = new AIActionGenerationStateData(kicker.team, false, null);
		
		Board board = game.board;
		Team team = kicker.team;
		Func<AIAction, float> scoreFunc = AIAttackTactic_PassCalculator.FreeKickPass;
		
		List<AIAction> list = AIMoveGenerator.GenerateFreeKickPassList(board, team, scoreFunc);
		list.Sort(
			(AIAction m1, AIAction m2) =>
		{
			// Sorts in descending order of score, so the best-scoring pass ends up at index 0.
			return m2.score.CompareTo (m1.score);
		}
		);
		
		//really only should ever have two options.
		if(list.Count > 0) {
			// The cast expects every entry from GenerateFreeKickPassList to be a PassAction.
			PassAction passAction = (PassAction)list[0];
			PerformPass(passAction.passIndex);
		} else {
			Debug.LogError ("AI COULDN'T FIND ANY MOVES FOR FREE KICK.");
		}
	}
	
	/// <summary>
	/// Performs the pass.
	/// </summary>
	/// <param name="squareIndex">Square index.</param>
	private void PerformPass (SquareIndex squareIndex) {
		PassData passData = new PassData();
		ActionMenuRandomParamValue passRandomValue = new ActionMenuRandomParamValue(kicker.PassParam, kicker.team);
		
		passData.passer = kicker;
		passData.passToIndex = squareIndex;
		passData.abilityData = AbilityDatabase.RetrieveAbilityData("pass");
		passData.passRandomValue = passRandomValue;
		PassTo(passData);
	}

	/// <summary>
	/// Dos the pass.
	/// </summary>
	protected override void DoPass() {
	}
}
