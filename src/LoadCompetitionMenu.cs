/*
 * Lists save slots for either leagues or tournaments, as chosen by the competition type given to
 * Init. Clicking a slot first records the slot's save id on App. It then opens the saved
 * competition's menu if data exists, or the matching create menu if not. Deleting goes through a
 * yes/no CheckMenu; while it is shown, this menu and its buttons are disabled and the slot index
 * waits in deleteIndex. Listeners are added on Init and on activation, and removed on
 * deactivation.
 */
using UnityEngine;

public class LoadCompetitionMenu : UIMenu 
{
	public LoadGameSlot[] loadGameSlots;
	public PadButton backButton;
	public UnityEngine.UI.Text title;

	/// <summary>
	/// Slot index held between the delete click and the yes answer.
	/// </summary>
	private int deleteIndex;
	private CheckMenu checkMenu;
	private CompetitionType competitionType;

	public void Init (CompetitionType competitionType)
	{
		this.competitionType = competitionType;

		// Any type other than League is treated as a tournament, here and in the load and delete
		// handlers.
		string informativeTextId = competitionType == CompetitionType.League ? "loadLeague" : "loadTournament";
		title.text = LocalisationManager.Retrieve (informativeTextId).ToUpper();
		
		InitButtonList ();
		AddListeners ();

		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper());
		backButton.onClick += OnBackButtonClick;

		// Reads slot 0, so loadGameSlots needs at least one entry.
		SetInitialSelectedUIElement (loadGameSlots [0].LoadButton.gameObject);
	}

	public override void SetMenuActive (bool isActive)
	{
		base.SetMenuActive (isActive);

		if (isActive) 
		{
			InitButtonList ();
			AddListeners ();
		}
		else 
		{
			// Detaching on deactivation stops slot clicks from reaching this menu while it is not
			// active.
			RemoveListeners ();
		}
	}
	
	private void InitButtonList ()
	{
		for (int i = 0; i < loadGameSlots.Length; i++) 
		{
			loadGameSlots[i].Init(i, competitionType);
		}
	}
	
	private void AddListeners ()
	{
		for (int i = 0; i < loadGameSlots.Length; i++) 
		{

			loadGameSlots[i].OnLoadButtonClick += HandleOnLoadGameButtonClick;
			loadGameSlots[i].OnDeleteButtonClick += HandleOnDeleteGameButtonClick;
		}
	}
	
	private void RemoveListeners ()
	{
		for (int i = 0; i < loadGameSlots.Length; i++) 
		{
			loadGameSlots[i].OnLoadButtonClick -= HandleOnLoadGameButtonClick;
			loadGameSlots[i].OnDeleteButtonClick -= HandleOnDeleteGameButtonClick;
		}
	}

	private void SetButtonListActive (bool isActive)
	{
		for (int i = 0; i < loadGameSlots.Length; i++) 
		{
			loadGameSlots[i].LoadButton.SetActive(isActive);
			loadGameSlots[i].DeleteButton.SetActive(isActive);
		}

		backButton.SetActive (isActive); 
	}

	private void HandleOnLoadGameButtonClick (int index)
	{
		if (competitionType == CompetitionType.League)
		{
			LoadLeagueData (index);
		}
		else 
		{
			LoadTournamentData (index);
		}
	}

	private void HandleOnDeleteGameButtonClick (int index)
	{
		deleteIndex = index;
		ShowCheckMenu ();
	}

	private void ShowCheckMenu ()
	{
		// Disables the menu and hides its buttons, so input goes only to the confirmation dialog.
		SetMenuEnabled(false);
		SetButtonListActive (false);
		
		checkMenu = Instantiate(UIMenuDatabase.Instance.checkMenuPrefab).GetComponent<CheckMenu>();
		checkMenu.Show (LocalisationManager.Retrieve("wantToDelete").ToUpper());
		checkMenu.OnYesClick += HandleOnYesButtonClick;
		checkMenu.OnNoClick += HandleOnNoButtonClick;
	}
	
	private void HandleOnYesButtonClick ()
	{
		// Unsubscribes before the dialog is destroyed, so its events no longer refer to this menu.
		checkMenu.OnYesClick -= HandleOnYesButtonClick;
		checkMenu.OnNoClick -= HandleOnNoButtonClick;
		Destroy (checkMenu.gameObject);
		
		SetMenuEnabled(true);
		SetButtonListActive (true);
		
		// Re-initialises the chosen slot before its data is deleted. InitButtonList at the end
		// then refreshes every slot after the deletion.
		loadGameSlots[deleteIndex].Init(deleteIndex, competitionType);

		if (competitionType == CompetitionType.League) 
		{
			DeleteLeagueData (deleteIndex);
		}
		else 
		{
			DeleteTournamentData (deleteIndex);
		}

		InitButtonList ();
	}
	
	private void HandleOnNoButtonClick ()
	{
		checkMenu.OnYesClick -= HandleOnYesButtonClick;
		checkMenu.OnNoClick -= HandleOnNoButtonClick;
		Destroy (checkMenu.gameObject);
		
		SetMenuEnabled (true);
		SetButtonListActive (true);
	}
	
	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}

	private void LoadTournamentData (int index)
	{
		// Index 0 maps to TournamentData01 and index 1 to TournamentData02. The fixed "0" gives
		// two-digit numbers only for indexes up to 8.
		string tournamentDataId = "TournamentData0" + (index + 1);
		// Recorded before the branch, so the id is set whether the slot is loaded or newly
		// created.
		App.Instance.lastLoadedCompetitionSaveId = tournamentDataId;

		if (TournamentDataManager.Instance.HasTournamentData (tournamentDataId)) 
		{
			TournamentData tournamentData = TournamentDataManager.Instance.RetrieveTournamentData(tournamentDataId);
			App.Instance.ShowTournamentMenu(tournamentData, false);
		}
		else 
		{
			App.Instance.ShowCreateTournamentMenu (tournamentDataId); 
		}
	}
	
	private void DeleteTournamentData (int index)
	{
		string tournamentDataId = "TournamentData0" + (index + 1);
		TournamentDataManager.Instance.DeleteTournamentData(tournamentDataId);
	}

	private void LoadLeagueData (int index)
	{
		// Same mapping as for tournaments: index 0 gives LeagueData01. The id is stored on App
		// before either menu opens.
		string leagueDataId = "LeagueData0" + (index + 1);
		App.Instance.lastLoadedCompetitionSaveId = leagueDataId;

		if (LeagueDataManager.Instance.HasLeagueData (leagueDataId)) 
		{
			LeagueData leagueData = LeagueDataManager.Instance.RetrieveLeagueData(leagueDataId);
			App.Instance.ShowLeagueMenu(leagueData, false);
		}
		else 
		{
			App.Instance.ShowCreateLeagueMenu (leagueDataId);
		}
	}
	
	private void DeleteLeagueData (int index)
	{
		string leagueDataId = "LeagueData0" + (index + 1);
		LeagueDataManager.Instance.DeleteLeagueData(leagueDataId);
	}
}
