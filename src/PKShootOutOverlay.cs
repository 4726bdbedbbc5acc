/*
 * Holds the state of a penalty shoot-out and shows its scoreboard. PKShootOutData records each
 * kick per team, counts rounds, decides which team and which player shoot next, and tells when the
 * shoot-out is over. The overlay reads this data to label a window of columns and fill one row per
 * team, then returns control through its callback when continue is pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PKShootOutOverlay : UIMenu {
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text[] indexTitles;
    public UnityEngine.UI.Text teamTitle;
    public UnityEngine.UI.Text totalTitle;
    public PKShooyOutOverlay_TeamRow p1TeamRow;
    public PKShooyOutOverlay_TeamRow p2TeamRow;
    public PadButton continueButton;

    private Action onEndAction;

    public void Init(PKShootOutData pkShootOut, Player shooter, Action onEndAction) {
        this.onEndAction = onEndAction;
        this.title.text = LocalisationManager.Retrieve("pkScore").ToUpper();
        this.continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());
        this.teamTitle.text = LocalisationManager.Retrieve("team").ToUpper();
        this.totalTitle.text = LocalisationManager.Retrieve("total").ToUpper();

        // base on currentPKSHoot
        int startIndex = pkShootOut.currentIndex - 5 + 1;
        startIndex = UnityEngine.Mathf.Clamp(startIndex, 0, startIndex);
        for (int i = 0; i < indexTitles.Length; i++) {
            int index = startIndex + i + 1;
            this.indexTitles[i].text = index.ToString();
        }


        this.p1TeamRow.Init(startIndex, pkShootOut.p1TeamData);
        this.p2TeamRow.Init(startIndex, pkShootOut.p2TeamData);

        this.continueButton.onClick += this.OnContinueButtonClick;

        // Input comes from the shooter's team unless that team is AI-controlled, in which case the
        // opposing team's controller is used.
        this.SetInputController(!shooter.team.isAI ? shooter.team.teamController.inputController : shooter.team.opponentTeam.teamController.inputController);
    }

    // (initialization)
    public override void SetInputController(InputController inputController) {
        this.continueButton.SetInputController(inputController);
        GUIManager.Instance.SetInputController(inputController);
    }

    private void OnContinueButtonClick() {
        this.continueButton.onClick -= this.OnContinueButtonClick;
        this.Outro();
    }

    protected override void OnOutroEnd() {
        if (this.onEndAction != null)
            this.onEndAction();
    }
}

public class PKShootOutData {
    public const int NumPKs = 5;

    public PKShootOutTeamData p1TeamData;
    public PKShootOutTeamData p2TeamData;

    public PKShootOutData(Team p1Team, List<Player> p1TeamPlayerList, Team p2Team, List<Player> p2TeamPlayerList) {
        this.p1TeamData = new PKShootOutTeamData(p1Team, p1TeamPlayerList);
        this.p2TeamData = new PKShootOutTeamData(p2Team, p2TeamPlayerList);
        this.currentIndex = 0;
    }

    /// <summary>
    /// Number of completed rounds. It advances only when a p2 kick is recorded.
    /// </summary>
    public int currentIndex { get; private set; }

    /// <summary>
    /// Kicks must be recorded p1 first, then p2, within each round, since the round count advances
    /// on the p2 kick alone.
    /// </summary>
    public void UpdatePKData(Player shooter, PKOutcome outcome) {
        PKShootOutTeamData teamData = this.RetrieveTeamDataByShooter(shooter);
        PKOutcomeData outcomeData = new PKOutcomeData(shooter, outcome);
        teamData.teamPKList.Add(outcomeData);

        if (teamData == this.p2TeamData) // next set begins when p2 shooter does
            this.currentIndex++;
    }

    /// <summary>
    /// Any shooter whose team is not p1's is counted for p2.
    /// </summary>
    private PKShootOutTeamData RetrieveTeamDataByShooter(Player shooter) {
        if (this.p1TeamData.team == shooter.team)
            return this.p1TeamData;

        return this.p2TeamData;
    }

    /// <summary>
    /// p1 is up while it has taken no more kicks than there are completed rounds. With currentIndex
    /// 2, p1 having 2 kicks means p1 is up, and 3 kicks means p2 is.
    /// </summary>
    public PKShootOutTeamData CurrentTeamData {
        get {
            if (this.p1TeamData.teamPKList.Count <= this.currentIndex) {
                return this.p1TeamData;
            }
            else {
                return this.p2TeamData;
            }
        }
    }

    /// <summary>
    /// Shooters cycle through the team list: with 5 players, round 6 uses index 6 % 5 = 1. An empty
    /// list would divide by zero, so each list needs at least one player.
    /// </summary>
    public Player CurrentShooter {
        get {
            int index = this.currentIndex;
            if (index >= this.CurrentTeamData.teamPlayerList.Count)
                index = index % this.CurrentTeamData.teamPlayerList.Count;
            return this.CurrentTeamData.teamPlayerList[index];
        }
    }

    public bool HasEnded {
        get {
            int p1NumConv = PKShootOutData.RetrieveNumConvertedPKs(this.p1TeamData);
            int p2NumConv = PKShootOutData.RetrieveNumConvertedPKs(this.p2TeamData);

            // 5 pks
            if (this.currentIndex < PKShootOutData.NumPKs) {
                int p1Remain = PKShootOutData.NumPKs - this.p1TeamData.teamPKList.Count;
                int p2Remain = PKShootOutData.NumPKs - this.p2TeamData.teamPKList.Count;
                bool p1HasWon = p1NumConv > (p2NumConv + p2Remain);
                bool p2HasWon = p2NumConv > (p1NumConv + p1Remain);

                // true if either has won
                return p1HasWon || p2HasWon;
            }
            // sudden death
            else {
                // requires that both sides have taken the same ammount of pks
                return this.p1TeamData.teamPKList.Count == this.p2TeamData.teamPKList.Count && p1NumConv != p2NumConv;
            }
        }
    }

    public static int RetrieveNumConvertedPKs(PKShootOutTeamData teamData) {
        return teamData.teamPKList.Where(pk => pk.outcome == PKOutcome.Converted).ToList().Count;
    }

}

public class PKShootOutTeamData {
    public Team team;
    public List<Player> teamPlayerList;
    public List<PKOutcomeData> teamPKList;

    public PKShootOutTeamData(Team team, List<Player> teamPlayerList) {
        this.team = team;
        this.teamPlayerList = teamPlayerList;
        this.teamPKList = new List<PKOutcomeData>();
    }
}

public class PKOutcomeData {
    public Player shooter;
    public PKOutcome outcome;

    public PKOutcomeData(Player shooter, PKOutcome outcome) {
        this.shooter = shooter;
        this.outcome = outcome;
    }
}
