using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Takes care of the shooting during a PK.
/// </summary>
public class PKShootController
{
	/// <summary>
	/// Raised once with whether the penalty shot succeeded.
	/// </summary>
	public event Action<bool> OnEnd;
	
	/// <summary>
	/// The pk action menu.
	/// </summary>
	private PKActionMenu pkActionMenu;
	
	/// <summary>
	/// The game.
	/// </summary>
	private Game game;
	
	/// <summary>
	/// The shooter.
	/// </summary>
	private Player shooter;
	
	/// <summary>
	/// The keeper.
	/// </summary>
	private Player keeper;
	
	public PKShootController (Game game, Player shooter, Player keeper) {
		this.game = game;
		this.shooter = shooter;
		this.keeper = keeper;
		shooter.AimPass();
		pkActionMenu = GameObject.Instantiate(Singleton<GameUIMenuDatabase>.Instance.pkActionMenuPrefab).GetComponent<PKActionMenu>();
		// The last argument tells the menu whether the shooter's team is AI.
		pkActionMenu.Show(game, shooter, keeper, shooter.team.isAI);
		pkActionMenu.OnSideSelected += HandleOnSideSelected;
	}
	
	/// <summary>
	/// Handles the on side selected.
	/// </summary>
	/// <param name="pkSide">Pk side.</param>
	private void HandleOnSideSelected (GoalSide pkSide) {
		// The menu is unsubscribed and destroyed before shooting, so a second side selection
		// cannot fire another shot.
		pkActionMenu.OnSideSelected -= HandleOnSideSelected;
		GameObject.Destroy (pkActionMenu.gameObject);
		
		ShootData shootData = new ShootData();
		ActionMenuRandomParamValue shootRandomValue = new ActionMenuRandomParamValue(1000, 1000, shooter.team);
		
		shootData.shooter = shooter;
		// The keeper for the shot is looked up from the opponent team's GK, not taken from the
		// keeper field.
		shootData.keeper = shooter.team.opponentTeam.GK;
		shootData.abilityData = AbilityDatabase.RetrieveAbilityData("shoot");
		shootData.shootRandomValue = shootRandomValue;
		shootData.isPK = true;
		
		// True when the keeper's team is AI or both teams are human. The picked side therefore
		// steers the save only when a human keeps against an AI shooter.
		bool savePKToRandomIndex = shootData.keeper.team.isAI || (!shootData.keeper.team.isAI && !shootData.shooter.team.isAI);
		
		// A human shooter aims at the picked side; an AI shooter aims at a random active square.
		shootData.shootToIndex = !shootData.shooter.team.isAI ? RetrieveSquareIndex(pkSide) : RetrieveRandomSquareIndex();
		shootData.savePKToIndex =  !savePKToRandomIndex ? RetrieveSquareIndex(pkSide) : RetrieveRandomSquareIndex();
		
		List<SquareIndex> indexList = game.board.RetrieveSquareListInLine(shooter.index, shootData.shootToIndex);
		List<Player> opponentsInLine = game.board.RetrieveOpponentListOnShoot(indexList, shootData.abilityData, shooter);
		
		shootData.isPK = true;

		shootData.shooter.Shoot(shootData, opponentsInLine);
		game.board.ball.OnShotEnded += HandleOnShootEnd;
	}
	
	/// <summary>
	/// Retrieves the square index.
	/// </summary>
	/// <returns>The square index.</returns>
	/// <param name="pkSide">Pk side.</param>
	private SquareIndex RetrieveSquareIndex (GoalSide pkSide) {
		if(pkSide == GoalSide.Center) {
			// Center maps to the goal square. Left and Right map to a post, chosen by the Right
			// flag and which side the opponent defends.
			return game.board.RetrieveGoalSquareIndex(shooter.team.opponentTeam.isTeamOnLeft);
		}
		
		return game.board.RetrievePostSquareIndex(pkSide == GoalSide.Right, shooter.team.opponentTeam.isTeamOnLeft);
	}
	
	/// <summary>
	/// Retrieves the random square index.
	/// </summary>
	/// <returns>The random square index.</returns>
	private SquareIndex RetrieveRandomSquareIndex () {
		List<SquareIndex> indexList = game.board.RetrieveShootActiveIndexList(keeper.team.isTeamOnLeft);
		// The upper bound of the int overload of Random.Range is exclusive, so this picks 0 to
		// Count - 1. An empty list would throw.
		int randomIndex = UnityEngine.Random.Range(0, indexList.Count);
		return indexList[randomIndex];
	}
	
	/// <summary>
	/// Raises the shoot end event.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="isTurnOver">If set to <c>true</c> is turn over.</param>
	protected void HandleOnShootEnd (bool success, bool isTurnOver) {
		game.board.ball.OnShotEnded -= HandleOnShootEnd;
		if(OnEnd != null) {
			OnEnd(success);
		}
	}
}
