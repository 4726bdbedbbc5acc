/// <summary>
/// Controls a FreeKick by user input.
/// </summary>
public class FreeKickUserController : FreeKickController
{

    public FreeKickUserController (Game game, Player kicker) : base(game, kicker) {
    	game.actionMenu.ShowPassMenu(kicker);
		// The pass menu stays visible but every other button and cancel are off, so a pass is the
		// only way forward.
		game.actionMenu.DisableAllButtons();
		game.actionMenu.EnableCancel(false);
		AddListeners();
    }
    
    /// <summary>
    /// Sets up listeners
    /// </summary>
	private void AddListeners () {
		game.actionMenu.onPass += OnPass;
	}
	
    /// <summary>
    /// Removes the listeners.
    /// </summary>
	private void RemoveListeners () {
		game.actionMenu.onPass -= OnPass;
	}
	
	/// <summary>
	/// Called when pass button is pressed on player action menu.
	/// Shows the pass menu.
	/// </summary>
	/// <param name="squareIndex">Square index.</param>
	private void OnPass (SquareIndex squareIndex) {
		// The listener is removed before accepting, so a second onPass cannot start another pass.
		RemoveListeners();
		game.actionMenu.actionPassMenu.Accept(PassTo);
	}

	/// <summary>
	/// Dos the pass.
	/// </summary>
	protected override void DoPass() {
		game.actionMenu.HidePassMenu();
	}
}
