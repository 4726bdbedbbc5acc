/*
 * Fills the draw screen from a tournament: each round slot gets its localised name and that
 * round's matches, and Back returns to the previous menu.
 */
using System.Collections.Generic;
using UnityEngine.UI;

#pragma warning disable 649

public class TournamentDrawMenu : UIMenu 
{
	public Text title;
	public Text[] roundLabels;
	public CompetitionMatchContainer[] roundMatchContainers;
	public PadButton backButton;

	public void Init (TournamentData tournamentData)
	{
		title.text = LocalisationManager.Retrieve ("tournamentDraw").ToUpper ();
		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper());

		List<CompetitionRoundData> roundDataList = tournamentData.competitionData.roundDataList;
		// Loops over the container slots, not the rounds. With three rounds of data and four
		// slots, slot 3 gets an empty match list. roundLabels needs at least as many entries as
		// the containers.
		for (int i = 0; i < roundMatchContainers.Length; i++) 
		{
			roundLabels[i].text = tournamentData.RetrieveRoundName (i);
			roundMatchContainers[i].Init (i < roundDataList.Count ? roundDataList[i].matchDataList : new List<CompetitionMatchData> ());
		}

		backButton.onClick += OnBackButtonClick;
	}

	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}
}
