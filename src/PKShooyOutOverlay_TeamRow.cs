/*
 * Fills one team's scoreboard row with the emblem and name, then one cell per kick starting at
 * startIndex. Cells past the kicks taken show as not taken.
 */
using System.Linq;
using UnityEngine;

public class PKShooyOutOverlay_TeamRow : MonoBehaviour {
    public UnityEngine.UI.Text totalLabel;
    public UnityEngine.UI.Text teamNameLabel;
    public TeamEmblem teamEmblem;
    public PKShootOutOverlay_TeamCell[] cells;

    private PKShootOutTeamData teamData;

    public void Init(int startIndex, PKShootOutTeamData teamData) {
        this.teamData = teamData;

        this.teamEmblem.Init(teamData.team.teamConfig);
        this.teamNameLabel.text = teamData.team.teamConfig.name.ToUpper();

        // For example, startIndex 3 with 4 kicks recorded fills the first cell from kick 3 and
        // leaves the rest empty.
        for (int i = 0; i < this.cells.Length; i++) {
            int index = startIndex + i;

            if (index < teamData.teamPKList.Count) {
                PKOutcomeData pkData = teamData.teamPKList[index];
                this.cells[i].Init(pkData.outcome);
            }
            else {
                this.cells[i].Init(PKOutcome.NotTaken);
            }
        }

        // The total counts every converted kick, including those before the shown window.
        int numConverted = PKShootOutData.RetrieveNumConvertedPKs(teamData);
        this.totalLabel.text = numConverted.ToString();
    }
}
