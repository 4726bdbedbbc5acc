/*
 * Fills a fixed set of label rows with a round's matches: home name, away name, and the score, or
 * "-" if the match is unplayed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompetitionMatchContainer : MonoBehaviour
{
    public Text[] homeTeamLabels;
    public Text[] awayTeamLabels;
    public Text[] scoreLabels;

    public void Init(List<CompetitionMatchData> matchDataList)
    {
        // The row count follows homeTeamLabels, so the other two arrays need as many entries. With
        // 4 rows and 3 matches the fourth row is hidden, and matches past the last row are not
        // shown.
        for (int i = 0; i < homeTeamLabels.Length; i++)
        {
            bool hasMatch = i < matchDataList.Count;
            homeTeamLabels[i].gameObject.SetActive(hasMatch);
            awayTeamLabels[i].gameObject.SetActive(hasMatch);
            scoreLabels[i].gameObject.SetActive(hasMatch);
            if (!hasMatch) continue;

            CompetitionMatchData matchData = matchDataList[i];
            homeTeamLabels[i].text = matchData.homeTeamData.Name.ToUpper();
            awayTeamLabels[i].text = matchData.awayTeamData.Name.ToUpper();
            scoreLabels[i].text = matchData.played ? matchData.HomeTeamNumGoals + " - " + matchData.AwayTeamNumGoals : "-";
        }
    }
}
