/*
 * Hub menu for a league in progress, with localised labels. Its main button opens the
 * end-of-league menu once the league has ended, and the next-match menu before that. Other buttons
 * open the table or go back. A debug-only simulate button, shown only while the league runs,
 * records a match result, checks for the end, plays the AI matches and stores the league.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

#pragma warning disable 649

public class LeagueMenu : UIMenu 
{
	public Text title;
	public UIButton nextMatchButton;
	public UIButton leagueTableButton;
	public UIButton simulateMatchButton;
	public PadButton backButton;

	private LeagueData leagueData;

	public void Init (LeagueData leagueData)
	{
		this.leagueData = leagueData;

		title.text = LocalisationManager.Retrieve ("leagueMenu").ToUpper ();
		// After the end, the main button shows the winner label, and its click handler opens the
		// end menu instead of the match list.
		if (leagueData.HasEnded) nextMatchButton.SetText (LocalisationManager.Retrieve ("winner").ToUpper ()); 
		else nextMatchButton.SetText (LocalisationManager.Retrieve ("matches").ToUpper ());

		leagueTableButton.SetText (LocalisationManager.Retrieve ("leagueTable").ToUpper ());
		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper());

		nextMatchButton.onClick += HandleOnNextMatchButtonClick;
		leagueTableButton.onClick += HandleOnLeagueTableButtonClick;
		simulateMatchButton.onClick += HandleSimulateMatchButtonClick;
		backButton.onClick += OnBackButtonClick;

		// Shown only when the league is still running and the build has ShowDebug set.
		simulateMatchButton.gameObject.SetActive (!leagueData.HasEnded && BuildConfig.ShowDebug);

		SetInitialSelectedUIElement (nextMatchButton.gameObject);
	}

	private void HandleOnNextMatchButtonClick ()
	{
		if (leagueData.HasEnded) 
		{
			App.Instance.ShowLeagueEndMenu (leagueData);

		// Sent only in the ended branch, after the end menu is requested, with the game mode and
		// the player count.
		Dictionary<string, object> extraData = new Dictionary<string, object>()
			{
				{"GameMode", leagueData.competitionData.gameMode},
				{"NumPlayers", leagueData.NumPlayers},
			};

			Norvatec.Managers.AnalyticsManager.Send (AnalyticsEventId.EndLeague, extraData);
		}
		else 
		{
			App.Instance.ShowLeagueNextMatchMenu (leagueData);
		}
	}
	
	private void HandleOnLeagueTableButtonClick ()
	{
		App.Instance.ShowLeagueTableMenu (leagueData);
	}

	private void HandleSimulateMatchButtonClick ()
	{
		// Ends the current match with a fixed score of 2 to 0. It then checks for the league end
		// before simulating the other matches, and stores the updated data last.
		leagueData.EndCurrentMatch (2, 0);
		leagueData.CheckForEnd ();
		leagueData.SimulateAIMatches ();

		LeagueDataManager.Instance.StoreLeagueData (leagueData);
	}

	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}
}
