/*
 * Fills the league table. It sorts the team list in place, reuses the row already in the scene for
 * first place, and clones that row for each further team. Each clone is placed rowSize units below
 * the one before it.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class LeagueMenu_Table : MonoBehaviour 
{
	private const int rowSize = 35;
	
	public LeagueMenu_TableHeader header;
	public LeagueMenu_TableRow row;

	public Text teamLabel;
	public Text pointsLabel;

	public void Init (LeagueData leagueData) 
	{
		teamLabel.text = LocalisationManager.Retrieve ("team").ToUpper ();
		pointsLabel.text = LocalisationManager.Retrieve ("points").ToUpper ();

		header.Init ();
		
		// Uses the team data's own comparison, so that comparison sets the ranks. It also reorders
		// leagueData.teamDataList itself.
		leagueData.teamDataList.Sort();

		for (int i = 0; i < leagueData.teamDataList.Count; i++) 
		{
			LeagueMenu_TableRow rowObject;

			if (i == 0) rowObject = row;
			else 
			{
				// Row i sits i * 35 units below the first row. For the third team (i = 2) the
				// offset is -70.
				int offsetY = - (i * rowSize);
				rowObject = Instantiate (row);
				rowObject.transform.SetParent (row.transform.parent);
				rowObject.transform.localScale = row.transform.localScale;
				rowObject.transform.localPosition = row.transform.localPosition.AddY (offsetY);
			}
			
			LeagueTeamData teamData = leagueData.teamDataList [i];
			// Ranks are 1-based, so index 0 shows rank 1.
			rowObject.Init (i + 1, teamData);
		}
	}
}
