/*
 * Builds the league setup list of team items from a list of team ids, with one item per id. It
 * also turns the same ids into shuffled competition entries. Init destroys any earlier items,
 * creates new ones from the prefab and subscribes to their click and selection events. Those
 * handlers record the touched team in currentTeamIndex and pass its TeamConfig on through this
 * list's own events. The first numPlayers positions are labelled with user ids by index, and the
 * rest as CPU.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

#pragma warning disable 649

public class LeagueCreateMenu_TeamList : UIMenuList<LeagueCreateMenu_TeamItem> 
{
	/// <summary>
	/// Size of one item, as read by the base list for layout.
	/// </summary>
	protected override float ItemSize { get { return 75f; } }
	
	public event Action<TeamConfig> OnTeamItemClick;
	public event Action<TeamConfig> OnTeamItemSelected;

	public GameObject teamItemPrefab;
	public PadButton randomizeButton;

	public List<string> teamIdList { get; set; }
	public int numPlayers { get; private set; }
	
	/// <summary>
	/// Position in teamIdList of the team last clicked or selected. Init resets it to 0, and
	/// CurrentTeamConfig reads it.
	/// </summary>
	private int currentTeamIndex;

	public void Init (List<string> teamIdList, int numPlayers, bool setFirstItemSelected) 
	{
		currentTeamIndex = 0;
		this.teamIdList = teamIdList;
		this.numPlayers = numPlayers;

		// Destroys the old item objects before itemList is replaced, so a repeated Init does not
		// leave earlier items in the scene.
		RemoveItemList();

		itemList = new List <LeagueCreateMenu_TeamItem>();
		for (int i = 0; i < teamIdList.Count; i++) 
		{
			string teamId = teamIdList[i];
			TeamConfig teamConfig = TeamConfigDatabase.RetrieveTeamConfig (teamId);

			// Positions below numPlayers belong to users by index. With numPlayers 2, indexes 0
			// and 1 get user ids and index 2 onward gets CPU.
			string userId = (i >= numPlayers) ? "CPU" : UserId.RetrieveUserIdByIndex(i);
			LeagueCreateMenu_TeamItem item = Instantiate(teamItemPrefab).GetComponent<LeagueCreateMenu_TeamItem>();
			item.Init(teamConfig, userId);
			item.OnItemClick += HandleOnTeamClick;
			item.OnItemSelected += HandleOnTeamSelected;

			itemList.Add(item);
		}

		// Runs only after every item exists, so the base list is set up with the full itemList.
		InitList (GUIManager.Instance.inputController, setFirstItemSelected);
	}

	public override void SetMenuEnabled (bool isEnabled)
	{
		base.SetMenuEnabled (isEnabled);

		for (int i = 0; i < itemList.Count; i++) 
		{
			itemList[i].SetActive(isEnabled);
		}
	}

	public void SetFirstItemSelected ()
	{
		EventSystem.current.SetSelectedGameObject (itemList [0].gameObject);
	}

	public List<CompetitionTeamData> RetrieveTeamDataList ()
	{
		List<CompetitionTeamData> teamDataList = new List<CompetitionTeamData>();

		for (int i = 0; i < teamIdList.Count; i++) 
		{
			string teamId = teamIdList[i];
			TeamConfig teamConfig = TeamConfigDatabase.RetrieveTeamConfig (teamId);

			string userId = (i >= numPlayers) ? "CPU" : UserId.RetrieveUserIdByIndex(i);
			CompetitionTeamData teamData = new CompetitionTeamData(teamConfig, userId);
			teamDataList.Add(teamData);
		}

		// Users are assigned by position before the shuffle, so each entry keeps the user of its
		// original position while the list order changes.
		CustomList.Shuffle<CompetitionTeamData> (teamDataList);

		return teamDataList;
	}

	public TeamConfig CurrentTeamConfig { get 
	{ 
		string teamId = teamIdList[currentTeamIndex];
		TeamConfig teamConfig = TeamConfigDatabase.RetrieveTeamConfig (teamId);

		return teamConfig;
	} }

	private void RemoveItemList ()
	{
		if (itemList != null) 
		{
			for (int i = 0; i < itemList.Count; i++) 
			{
				Destroy(itemList[i].gameObject);
			}
			
			itemList.Clear();
		}

	}

	private void HandleOnTeamClick (TeamConfig teamConfig)
	{
		// Finds the position by id, so if the same id appears twice in teamIdList the first
		// position is used.
		currentTeamIndex = teamIdList.IndexOf(teamConfig.id);
		if (OnTeamItemClick != null) OnTeamItemClick (teamConfig);
	}

	private void HandleOnTeamSelected (TeamConfig teamConfig)
	{
		currentTeamIndex = teamIdList.IndexOf(teamConfig.id);
		if (OnTeamItemSelected != null) OnTeamItemSelected (teamConfig);
	}
}
