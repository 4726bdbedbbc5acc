/*
 * A match list row showing the match's round and team, a lock when the user has no record for the
 * match, and one side quest button per slot. Side quest selections pass on as OnSideQuestClick
 * with the button's index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MatchItem : UIMenuListItem
{
    public event Action<int> OnSideQuestClick;

    public Text roundLabel;
    public Text teamNameLabel;
    public GameObject lockIcon;
    public SideQuestUIButton[] sideQuestButtons;

    public MatchData matchData { get; private set; }
    public UserMatchData userMatchData { get; private set; }

    public void Init(MatchData matchData, UserMatchData userMatchData)
    {
        this.matchData = matchData;
        this.userMatchData = userMatchData;

        roundLabel.text = LocalisationManager.Retrieve(matchData.roundId).ToUpper();
        teamNameLabel.text = TeamConfigDatabase.RetrieveTeamConfig(matchData.teamId).name.ToUpper();
        // A null user match record means locked: the lock shows and every side quest button hides.
        lockIcon.SetActive(userMatchData == null);

        for (int i = 0; i < sideQuestButtons.Length; i++)
        {
            sideQuestButtons[i].gameObject.SetActive(userMatchData != null);
            // Completion is read only when a record exists; sideQuestComplete is indexed by button
            // position, so it needs at least as many entries as there are buttons.
            sideQuestButtons[i].Init(i, userMatchData != null && userMatchData.sideQuestComplete[i]);
            sideQuestButtons[i].OnSelect += HandleOnSideQuestButtonSelect;
        }
    }

    private void HandleOnSideQuestButtonSelect(int index)
    {
        if (OnSideQuestClick != null) OnSideQuestClick(index);
    }
}
