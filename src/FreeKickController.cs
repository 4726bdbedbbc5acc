/// <summary>
/// Abstract for controlling a free kick.
/// </summary>
public abstract class FreeKickController
{
    /// <summary>
    /// The game.
    /// </summary>
    protected Game game;

    /// <summary>
    /// The kicker.
    /// </summary>
    protected Player kicker;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="FreeKickController"/> class.
    /// </summary>
    /// <param name="game">Game.</param>
	/// <param name="kicker">Kicker.</param>
	public FreeKickController (Game game, Player kicker) {
    	this.game = game;
    	this.kicker = kicker;
	}
	
    /// <summary>
    /// Dos the pass.
    /// </summary>
    abstract protected void DoPass();
		
	/// <summary>
	/// Passes to the selected index.
	/// </summary>
	/// <param name="passData">Pass data.</param>
	protected void PassTo (PassData passData) {
		// A new PassController is made for each pass, so listeners from earlier passes are not
		// shared.
		PassController passController = new PassController(game.scorecard, kicker, game.board);
		passController.PassTo(passData);
		// DoPass runs after the pass has started, giving subclasses a hook to tidy up. The user
		// version hides the menu; the AI version does nothing.
		DoPass();
	}
}
