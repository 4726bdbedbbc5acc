using System;

/// <summary>
/// Takes care of passing
/// </summary>
public class PassController
{
	/// <summary>
	/// Holds one power readout per team. Either one may be showing, so both are hidden when the
	/// pass ends.
	/// </summary>
	private ScorecardBase scorecard;
	
	/// <summary>
	/// The player.
	/// </summary>
	private Player passer;
	
	/// <summary>
	/// The board.
	/// </summary>
	private Board board;
	
	/// <summary>
	/// The pass data.
	/// </summary>
	private PassData passData;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="PassController"/> class.
	/// </summary>
	/// <param name="scorecard">Scorecard.</param>
	/// <param name="passPlayer">Player.</param>
	/// <param name="board">Board.</param>
	public PassController (ScorecardBase scorecard, Player passPlayer, Board board) {
		this.scorecard = scorecard;
		this.passer = passPlayer;
		this.board = board;
	}

	/// <summary>
	/// Passes to the specified index with the player's pass ability.
	/// </summary>
	/// <param name="passData">A PassData.</param>
	public void PassTo (PassData passData) {
		this.passData = passData;
		
		//setup onPassEnded callback
		board.ball.OnBlocked += HandleOnPassBlocked;
		board.ball.OnPassEnded += HandleOnPassEnded;
		board.ball.OnPowerChanged += HandleOnPowerChanged;
		
		//pass the ball.
		passer.Pass(passData);
		
		if(board.gameCamera.IsAuto || passData.passer.team.isAI) {
			board.gameCamera.MoveToIndex(passData.passToIndex);
		}
		// The camera stays locked for the whole pass. When it ends, it is unlocked only for a
		// human passer.
		board.gameCamera.SetLocked(true);
		
		string powerText = LocalisationManager.Retrieve("passPower").ToUpper();
		PlayerActionPowerItem powerItem = scorecard.RetrieveTeamPowerItem(passer.team);
		powerItem.Show(passData.passRandomValue.randomValue, powerText, passData.abilityData.name);	
	}

	/// <summary>
	/// Called when pass is ended.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="isTurnOver">If set to <c>true</c> is turn over.</param>
	/// <param name="isOffside">If set to <c>true</c> is offside.</param>
	private void HandleOnPassEnded (bool success, bool isTurnOver, bool isOffside) {
		//remove listeners
		board.ball.OnBlocked -= HandleOnPassBlocked;
		board.ball.OnPassEnded -= HandleOnPassEnded;
		board.ball.OnPowerChanged -= HandleOnPowerChanged;
		
		scorecard.p1PowerItem.Hide();
		scorecard.p2PowerItem.Hide();
		
		if(success) {
			// Experience and TP are granted only for a successful pass. A blocked pass never
			// reaches this point.
			passer.playerConfig.playerCondition.AddExp(passer.team.teamConfig, ExpValues.Pass, passer.team.opponentTeam.teamConfig.level);
			passer.playerConfig.playerCondition.AddTp(TpValues.Pass);
		}
		board.gameCamera.SetLocked(passer.team.isAI);
	}
	
	/// <summary>
	/// the pass was blocked in some way.
	/// </summary>
	private void HandleOnPassBlocked () {
		// A blocked pass ends the turn. It grants no experience and leaves the camera lock as it
		// was.
		board.ball.OnBlocked -= HandleOnPassBlocked;
		board.ball.OnPassEnded -= HandleOnPassEnded;
		board.ball.OnPowerChanged -= HandleOnPowerChanged;
		
		scorecard.p1PowerItem.Hide();
		scorecard.p2PowerItem.Hide();
		
		MessageBus.instance.DispatchUserTurnEnded();
	}
	
	/// <summary>
	/// Handles the on power changed.
	/// </summary>
	/// <param name="power">Power.</param>
	protected void HandleOnPowerChanged (int power) {
		PlayerActionPowerItem powerItem = scorecard.RetrieveTeamPowerItem(passer.team);
		// Updates the readout first shown in PassTo with the live power.
		powerItem.UpdatePower(power);
	}
}
