/*
 * A button for one competition save slot that shows either a "new" label or the saved
 * competition's name with its team emblems. `Init` chooses league or tournament data by type,
 * builds the save name from the slot index, sets `isNewGame` when no save exists, and toggles the
 * `newGame` and `loadGame` objects to match. Selecting and deselecting the button recolours both
 * labels.
 */
using UnityEngine;

public class LoadCompetitionButton : UIButton 
{
	public UnityEngine.UI.Text newGameTitle;
	public GameObject newGame;
	public GameObject loadGame;
	public UnityEngine.UI.Text competitionNameLabel;


	public bool isNewGame { get; protected set; }
	public CompetitionEmblemItem[] competitionEmblemItems;

	public void Init(int competitionIndex, CompetitionType competitionType)
	{
		if (competitionType == CompetitionType.League)
		{
			InitWithLeagueData(competitionIndex);
		}
		else
		{
			InitWithTournamentData(competitionIndex);
		}
			
		newGame.SetActive(isNewGame);
		loadGame.SetActive(!isNewGame);
	}

	protected void InitWithTournamentData(int competitionIndex)
	{
		// Index 0 gives "TournamentData01" and index 2 gives "TournamentData03".
		string saveName = "TournamentData0" + (competitionIndex + 1);

		if (Singleton<TournamentDataManager>.Instance.HasTournamentData(saveName))
		{
			TournamentData data = Singleton<TournamentDataManager>.Instance.RetrieveTournamentData(saveName);

			competitionNameLabel.text = data.competitionData.name;

			// One emblem item is filled per saved team, so `competitionEmblemItems` needs at least
			// as many entries as the saved team list.
			for (int i = 0; i < data.teamDataList.Count; i++)
			{
				TournamentTeamData teamData = data.teamDataList[i];
				competitionEmblemItems[i].Init(teamData);
			}


			isNewGame = false;
		}
		else
		{
			// For an empty slot, only the new-game title is set; the name label and emblem items
			// are left as they are.
			isNewGame = true;

			newGameTitle.text = LocalisationManager.Retrieve("newTournament").ToUpper();

		}
	}

	protected void InitWithLeagueData(int competitionIndex)
	{
		string saveName = "LeagueData0" + (competitionIndex + 1);

		if (Singleton<LeagueDataManager>.Instance.HasLeagueData(saveName))
		{
			LeagueData data = Singleton<LeagueDataManager>.Instance.RetrieveLeagueData(saveName);

			competitionNameLabel.text = data.competitionData.name;

			for (int i = 0; i < data.teamDataList.Count; i++)
			{
				LeagueTeamData teamData = data.teamDataList[i];
				competitionEmblemItems[i].Init(teamData);
			}


			isNewGame = false;
		}
		else
		{
			isNewGame = true;

			newGameTitle.text = LocalisationManager.Retrieve("newLeague").ToUpper();

		}
	}

	public override void OnSelectOrEnter()
	{
		base.OnSelectOrEnter();
		// Both labels are recoloured whichever one is currently visible.
		newGameTitle.color = highlightedTextColor;
		competitionNameLabel.color = highlightedTextColor;
	}

	public override void OnDeselectOrExit()
	{
		base.OnDeselectOrExit();
		newGameTitle.color = normalTextColor;
		competitionNameLabel.color = normalTextColor;
	}
}
