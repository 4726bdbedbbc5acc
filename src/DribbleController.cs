using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Takes care when a dribble happens. Can be user controlled or automatic.
/// </summary>
public class DribbleController
{
	/// <summary>
	/// The on dribble end action.
	/// </summary> 
	private Action<TackleResult> onDribbleEndAction;
	
	/// <summary>
	/// The match.
	/// </summary>
	private Match match;
	
	/// <summary>
	/// The board.
	/// </summary>
	private Board board;
	
	/// <summary>
	/// The tackler.
	/// </summary>	
	private Player tackler;
	
	/// <summary>
	/// The dribbler.
	/// </summary>
	private Player dribbler;
	
	/// <summary>
	/// The index of where the dribble is happening.
	/// </summary>
	private SquareIndex dribbleIndex;
	
	/// <summary>
	/// The index of where the tackle happened.
	/// </summary>
	private SquareIndex tackleIndex;
	
	/// <summary>
	/// The dribble ability.
	/// </summary>
	private AbilityData dribbleAbility;
	
	/// <summary>
	/// The result of a tackle and dribble.
	/// </summary> 	
	private TackleResult tackleResult;
	
	/// <summary>
	/// Whether the dribble runs on its own.
	/// </summary>
	private bool isAuto;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="DribbleController"/> class.
	/// </summary>
	/// <param name="match">Match.</param>
	/// <param name="board">Board.</param>
	/// <param name="dribbler">Dribbler.</param>
	/// <param name="tackler">Tackler.</param>
	public DribbleController (	Match match, Board board, Player dribbler, Player tackler) {
		this.match = match;
		this.board = board;
		this.dribbler = dribbler;
		this.tackler = tackler;
	}
	
	/// <summary>
	/// Dribble the specified dribbleAbility, dribbleIndex, dribbleIndexList, isAuto, tackleResult and onEndAction.
	/// </summary>
	/// <param name="dribbleAbility">Dribble ability.</param>
	/// <param name="dribbleIndex">Dribble index.</param>
	/// <param name="dribbleIndexList">Dribble index list.</param>
	/// <param name="isAuto">If set to <c>true</c> is auto.</param>
	/// <param name="tackleResult">Tackle result.</param>
	/// <param name="onEndAction">On end action.</param>
	public void Dribble (AbilityData dribbleAbility, SquareIndex dribbleIndex, List<SquareIndex> dribbleIndexList, bool isAuto, TackleResult tackleResult, Action<TackleResult> onEndAction) {
		this.dribbleIndex = dribbleIndex;
		// Captured before any move, so a striking dribble swaps the tackler onto the square the
		// dribbler held when Dribble was called.
		this.tackleIndex = dribbler.index;
		this.dribbleAbility = dribbleAbility;
		this.tackleResult = tackleResult;
		this.onDribbleEndAction = onEndAction;
		this.isAuto = isAuto;
		
		// A striking dribble skips the adjacency check and any move. It swaps the two players in
		// place and decides the outcome from the supplied tackleResult.
		if(dribbleAbility.id == "strikingDribble") {
			DoStrikingDribble();
		} else {
			//distance 1 from one skill card...
			if(board.IsIndexAdjacent(dribbler.index, dribbleIndex, true, false)) {
				// An adjacent target needs no move, so the tackle is resolved at once from where
				// the dribbler stands.
				DoDribble(dribbleIndex, dribbleAbility, isAuto, tackleResult);
			} else {
				//distance 2 from two skill card. Need to move first.
				MoveToDribble(dribbleIndexList);
			}
		}
	}
	
	/// <summary>
	/// Dos the dribble.
	/// </summary>
	/// <param name="dribbleIndex">Dribble index.</param>
	/// <param name="dribbleAbility">Dribble ability.</param>
	/// <param name="isAuto">If set to <c>true</c> is auto.</param>
	/// <param name="tackleResult">Tackle result.</param>
	private void DoDribble (SquareIndex dribbleIndex, AbilityData dribbleAbility, bool isAuto, TackleResult tackleResult) {
		AbilityData tackleAbilityData = AbilityDatabase.RetrieveAbilityData("tackle");
		List<SquareIndex> dribbleIndexList = new List<SquareIndex>();
		TackleController tackleController = new TackleController(match, board, tackler, dribbler);
		// The tackle is run from the tackler's side, with an empty index list. The outcome comes
		// back through HandleOnTackleEnd, which charges the dribble cost.
		tackleController.Tackle(tackleAbilityData, dribbleAbility, dribbler.index, dribbleIndexList, isAuto, tackleResult, HandleOnTackleEnd);
	}
	
	/// <summary>
	/// Moves to dribble.
	/// </summary>
	/// <param name="dribbleIndexList">Dribble index list.</param>
	private void MoveToDribble (List<SquareIndex> dribbleIndexList) {
		dribbler.Move(dribbleIndexList, false);
		dribbler.OnMoveEnded += HandleOnDribbleMoveEnded;
	}
	
	/// <summary>
	/// Handles the on dribble move ended.
	/// </summary>
	private void HandleOnDribbleMoveEnded () {
		// Unsubscribe first so a later move by the same player does not start this dribble again.
		dribbler.OnMoveEnded -= HandleOnDribbleMoveEnded;
		DoDribble(dribbleIndex, dribbleAbility, isAuto, tackleResult);
	}
	
	/// <summary>
	/// Handles the on tackle end.
	/// </summary>
	/// <param name="tackleResult">Tackle result.</param>
	private void HandleOnTackleEnd (TackleResult tackleResult) {
		// The dribble ability is paid for whatever the tackle outcome, and only once the tackle
		// has finished.
		dribbler.ApplyAbilityCost(dribbleAbility);
		
		if(onDribbleEndAction != null) {
			onDribbleEndAction(tackleResult);
		}
	}
	
	/// <summary>
	/// Does the striking dribble.
	/// </summary>
	private void DoStrikingDribble () {
		// This controller is not a MonoBehaviour, so the coroutine is hosted on the shared
		// singleton.
		Singleton<CustomMonoBehaviour>.Instance.StartCoroutine(StrikingDribbleCoroutine());
	}
	
	/// <summary>
	/// Strikings the dribble coroutine.
	/// </summary>
	/// <returns>The dribble coroutine.</returns>
	private IEnumerator StrikingDribbleCoroutine () {
		yield return new WaitForSeconds(0.25f);
		board.gameCamera.PlayFlashAnimation();
		//swap
		board.SetPlayerOnIndex(dribbleIndex, dribbler);
		board.SetPlayerOnIndex(tackleIndex, tackler);
		
		// The swap is not animated; the transforms jump straight to the new squares.
		dribbler.transform.position = board.IndexToWorld(dribbler.index);
		tackler.transform.position = board.IndexToWorld(tackler.index);
		
		// On success the tackler takes the ball. Otherwise the tackler is paralysed, using the
		// status result already stored in tackleResult.
		if(tackleResult.IsSuccess) {
			dribbler.RemoveBall();
			tackler.GiveBall(true);
			dribbler.playerAnimator.Damage();
		} else {
			GameObject lightingFX = GameObject.Instantiate(Singleton<EntityDatabase>.Instance.lightingFXPrefab);
			lightingFX.transform.position = board.IndexToWorld(tackler.index);
			dribbler.Idle();
			tackler.InflictStatus(StatusEffect.Paralysis, tackleResult.dribbleInflictedStatusResult);
		}
		
		// The two-second pause lets the effects play before the cost is applied and the caller is
		// told the dribble ended.
		yield return new WaitForSeconds(2);
		dribbler.ApplyAbilityCost(dribbleAbility);
		
		if(onDribbleEndAction != null) {
			onDribbleEndAction(tackleResult);
		}
	}
	
	/// <summary>
	/// Creates the random dribble data.
	/// </summary>
	/// <returns>The random dribble data.</returns>
	/// <param name="board">Board.</param>
	/// <param name="tackler">Tackler.</param>
	/// <param name="dribbler">Dribbler.</param>
	/// <param name="abilityId">Ability identifier.</param>
	public static DribbleData CreateRandomDribbleData (Board board, Player tackler, Player dribbler, string abilityId) {
		//calculate tackle result
		AbilityData tackleAbilityData = AbilityDatabase.RetrieveAbilityData("tackle");
		// Static and independent of any controller instance. It rolls both sides and builds
		// everything a dribble needs up front.
		AbilityData dribbleAbilityData = AbilityDatabase.RetrieveAbilityData(abilityId);
		
		ActionMenuRandomParamValue tackleRandomValue = new ActionMenuRandomParamValue(tackler.TackleParam, tackler.team);
		ActionMenuRandomParamValue dribbleRandomValue = new ActionMenuRandomParamValue(dribbler.DribbleParam, dribbler.team);
		
		// The outcome is decided here from the two rolls, before any animation runs.
		TackleResult.Result result = AutoTackleExecuter.RetrieveTackleResult(tackler, tackleRandomValue.randomValue, dribbleRandomValue.randomValue);
		
		TackleResult tackleResult = new TackleResult(result, tackler, dribbler, tackleRandomValue, dribbleRandomValue, tackleAbilityData, dribbleAbilityData);

		//get a list of indexes based on tackle result
		List<SquareIndex> indexList = board.RetrieveTackleOrDribbleMoveIndexList(dribbler.index, tackler.index, dribbleAbilityData);
		
		//return data
		DribbleData dribbleData = new DribbleData();
		// The dribble target is the tackler's square, because the dribbler tries to get past the
		// player on it.
		dribbleData.dribbleIndex = tackler.index;
		dribbleData.indexList = indexList;
		dribbleData.tackleResult = tackleResult;
		dribbleData.tackler = tackler;
		dribbleData.dribbler = dribbler;
		dribbleData.tackleAbilityData = tackleAbilityData;
		dribbleData.dribbleAbilityData = dribbleAbilityData;
		dribbleData.tackleRandomValue = tackleRandomValue;
		dribbleData.dribbleRandomValue = dribbleRandomValue;	
		
		return dribbleData;
	}
}
