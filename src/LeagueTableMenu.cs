/*
 * Shows the league table under a localised title and returns to the previous menu when back is
 * pressed. All table layout is done by LeagueMenu_Table.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueTableMenu : UIMenu 
{
	public Text title;
	public LeagueMenu_Table table;
	public PadButton backButton;
	
	public void Init (LeagueData leagueData)
	{
		title.text = LocalisationManager.Retrieve ("leagueTable").ToUpper ();
		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper());
		
		table.Init (leagueData);

		backButton.onClick += OnBackButtonClick;
	}
	
	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}
}
