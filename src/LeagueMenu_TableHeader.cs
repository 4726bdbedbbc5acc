/*
 * Holds the text fields for the league table's column headings. Init is called by the table before
 * the rows are filled, and it sets nothing.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class LeagueMenu_TableHeader : MonoBehaviour 
{
	public Text teamTitle;
	public Text pointsTitle;
	public Text winsTitle;
	public Text drawsTitle;
	public Text lossesTitle;
	public Text goalsForTitle;
	public Text goalsAgainstTitle;
	public Text goalsDifferenceTitle;

	public void Init () 
	{

	}
}
