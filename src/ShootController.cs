using System;
using System.Collections.Generic;

/// <summary>
/// Takes care of shooting.
/// </summary>
public class ShootController
{
	private ScorecardBase scorecard;
	
	/// <summary>
	/// The shooter.
	/// </summary>
	private Player shooter;
	
	/// <summary>
	/// The board.
	/// </summary>
	private Board board;
	
	private ShootData shootData;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ShootController"/> class.
	/// </summary>
	/// <param name="scorecard">Scorecard.</param>
	/// <param name="shooter">Shooter.</param>
	/// <param name="board">Board.</param>
	public ShootController (ScorecardBase scorecard, Player shooter, Board board) {
		this.scorecard = scorecard;
		this.shooter = shooter;
		this.board = board;
	}
	
	/// <summary>
	/// Shoot with the specified shoot data.
	/// </summary>
	/// <param name="shootData">Shoot data.</param>
	public void ShootTo (ShootData shootData) {
		this.shootData = shootData;
		
		// Opponents in the shot's path are worked out before the shot and handed to Shoot.
		List<SquareIndex> indexList = board.RetrieveSquareListInLine(shooter.index, shootData.shootToIndex);
		List<Player> opponentsInLine = board.RetrieveOpponentListOnShoot(indexList, shootData.abilityData, shooter);
        
        // The listeners are attached before Shoot is called, so no ball event raised by the shot
        // is missed.
        board.ball.OnBlocked += HandleOnShotBlocked;
        board.ball.OnShotEnded += HandleOnShotEnded;
		board.ball.OnPowerChanged += HandleOnPowerChanged;

		shooter.Shoot(shootData, opponentsInLine);
		
		if(board.gameCamera.IsAuto || shooter.team.isAI) {
			// Unlike a pass, the camera follows the shooter, not the target square.
			board.gameCamera.MoveToIndex(shooter.index);
		}
		
		//lock camera
		board.gameCamera.SetLocked(true);
		
		//show
		string powerText = LocalisationManager.Retrieve("shotPower").ToUpper();
		PlayerActionPowerItem powerItem = scorecard.RetrieveTeamPowerItem(shootData.shooter.team);
		powerItem.Show(shootData.shootRandomValue.randomValue, powerText, shootData.abilityData.name);	
	}
    
    /// <summary>
    /// Raises the shot blocked event.
    /// </summary>
	private void HandleOnShotBlocked () {
        board.ball.OnBlocked -= HandleOnShotBlocked;
        board.ball.OnShotEnded -= HandleOnShotEnded;
		board.ball.OnPowerChanged -= HandleOnPowerChanged;
		
		scorecard.p1PowerItem.Hide();
		scorecard.p2PowerItem.Hide();
		
		// A blocked shot ends the turn and leaves the camera lock unchanged.
		MessageBus.instance.DispatchUserTurnEnded();
    }
    
	/// <summary>
	/// Called when shot has ended.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
    private void HandleOnShotEnded (bool success, bool isTurnOver) {
        board.ball.OnBlocked -= HandleOnShotBlocked;
        board.ball.OnShotEnded -= HandleOnShotEnded;
		board.ball.OnPowerChanged -= HandleOnPowerChanged;
		
		scorecard.p1PowerItem.Hide();
		scorecard.p2PowerItem.Hide();
		// The camera stays locked for an AI shooter. For a human shooter it stays locked after a
		// successful shot and unlocks after a failed one.
		board.gameCamera.SetLocked((shooter.team.isAI ? true : success));
    }
	
	/// <summary>
	/// Updates the readout first shown in ShootTo with the live power.
	/// </summary>
	protected void HandleOnPowerChanged (int power) {
		PlayerActionPowerItem powerItem = scorecard.RetrieveTeamPowerItem(shooter.team);
		powerItem.UpdatePower(power);
	}
}
