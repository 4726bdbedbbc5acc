/*
 * After a match, lists the match's side quest descriptions with a tick for each one the match
 * completed, then runs the caller's action on continue.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MatchOutcomeSideObjectivesOverlay : UIMenu {
    public Text[] objectiveLabels;
    public Image[] objectiveTicks;
    public PadButton continueButton;

    private Action onContinueAction;

    public void Init(Match match, Action onContinueAction) {
        this.onContinueAction = onContinueAction;

        List<SideQuestData> sideQuestDataList = SideQuestDatabase.RetrieveSideQuestDataList(match.matchConfig.id);
        // Stops at whichever runs out first, labels or quests; labels past that point keep
        // whatever they held.
        for (int i = 0; i < objectiveLabels.Length && i < sideQuestDataList.Count; i++) {
            objectiveLabels[i].text = sideQuestDataList[i].RetrieveDescription();
            objectiveTicks[i].gameObject.SetActive(match.HasCompletedSideObjective(sideQuestDataList[i]));
        }

        continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());
        continueButton.onClick += HandleOnContinueButtonClick;
        SetInitialSelectedUIElement(continueButton.gameObject);
    }

    private void HandleOnContinueButtonClick() {
        // The handler removes itself, so continue runs the action at most once.
        continueButton.onClick -= HandleOnContinueButtonClick;
        if (onContinueAction != null)
            onContinueAction();
    }
}
