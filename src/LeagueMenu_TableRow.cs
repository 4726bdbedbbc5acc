/*
 * Shows one team's line in the league table. The line holds the rank, the team name, the owning
 * user in brackets, and the points, results and goal figures. Every label is then tinted with the
 * colour tied to that user id.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class LeagueMenu_TableRow : MonoBehaviour 
{	
	public Text rankLabel;
	
	public Text teamLabel;
	public Text userLabel;
	public Text pointsLabel;
	public Text winsLabel;
	public Text drawsLabel;
	public Text lossesLabel;
	public Text goalsForLabel;
	public Text goalsAgainstLabel;
	public Text goalsDifferenceLabel;

	public void Init(int rank, LeagueTeamData teamData) 
	{
		rankLabel.text = rank.ToString();

		teamLabel.text = teamData.teamData.teamConfig.name.ToUpper ();
		// The user id is shown in upper case and in brackets, for example "(CPU)" for a computer
		// team.
		userLabel.text = "(" + teamData.teamData.userId.ToUpper () + ")";
		pointsLabel.text = teamData.points.ToString();
		winsLabel.text = teamData.wins.ToString();
		drawsLabel.text = teamData.draws.ToString();
		lossesLabel.text = teamData.losses.ToString();
		goalsForLabel.text = teamData.goalsFor.ToString();
		goalsAgainstLabel.text = teamData.goalsAgainst.ToString();
		goalsDifferenceLabel.text = teamData.goalsDifference.ToString();

		// The colour is looked up by user id, so all rows with the same user id share one colour.
		UpdateColor (UserId.RetrieveColorByUserId (teamData.teamData.userId));
	}

	/// <summary>
	/// Gives all ten labels the same colour.
	/// </summary>
	private void UpdateColor (Color color)
	{
		rankLabel.color = color;
		
		teamLabel.color = color;
		userLabel.color = color;
		pointsLabel.color = color;
		winsLabel.color = color;
		drawsLabel.color = color;
		lossesLabel.color = color;
		goalsForLabel.color = color;
		goalsAgainstLabel.color = color;
		goalsDifferenceLabel.color = color;
	}
}
