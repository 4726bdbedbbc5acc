/*
 * Hub menu for a running tournament. It sets localised labels, then sends the player to the
 * next-match menu (or to the end menu once the tournament has ended), to the draw, or back.
 */
using UnityEngine.UI;

#pragma warning disable 649

public class TournamentMenu : UIMenu 
{
	public Text title;
	public UIButton nextMatchButton;
	public UIButton drawButton;
	public PadButton backButton;

	private TournamentData tournamentData;

	public void Init (TournamentData tournamentData)
	{
		this.tournamentData = tournamentData;

		title.text = LocalisationManager.Retrieve ("tournament").ToUpper ();
		// The same button reads "winner" after the end, matching the branch its click handler
		// takes.
		if (tournamentData.HasEnded) nextMatchButton.SetText (LocalisationManager.Retrieve ("winner").ToUpper ()); 
		else nextMatchButton.SetText (LocalisationManager.Retrieve ("matches").ToUpper ());

		drawButton.SetText (LocalisationManager.Retrieve ("tournamentDraw").ToUpper ());
		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper());

		nextMatchButton.onClick += HandleOnNextMatchButtonClick;
		drawButton.onClick += HandleOnDrawButtonClick;
		backButton.onClick += OnBackButtonClick;

		// Focus starts on the next-match button.
		SetInitialSelectedUIElement (nextMatchButton.gameObject);
	}

	private void HandleOnNextMatchButtonClick ()
	{
		// HasEnded is read again at click time rather than taken from the label chosen in Init.
		if (tournamentData.HasEnded) 
		{
			App.Instance.ShowTournamentEndMenu (tournamentData);
		}
		else 
		{
			App.Instance.ShowTournamentNextMatchMenu (tournamentData);
		}
	}

	private void HandleOnDrawButtonClick ()
	{
		App.Instance.ShowTournamentDrawMenu (tournamentData);
	}

	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}
}
