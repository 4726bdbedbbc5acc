/*
 * After a match, lists each player's name and the experience gained under the team name, and runs
 * the caller's action when continue is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MatchOutcomeExperienceOverlay : UIMenu {
    public Text title;
    public Text[] playerNames;
    public Text[] playerExps;
    public PadButton continueButton;

    private Action onContinueAction;

    public void Init(TeamConfig teamConfig, List<PlayerConfig> playerConfigList, Action onContinueAction) {
        this.onContinueAction = onContinueAction;
        title.text = teamConfig.name.ToUpper();

        for (int i = 0; i < playerNames.Length; i++) {
            // Label slots beyond the player count are hidden, and players beyond the slot count
            // are not shown; with four slots and three players, the fourth pair hides.
            bool hasPlayer = i < playerConfigList.Count;
            playerNames[i].gameObject.SetActive(hasPlayer);
            playerExps[i].gameObject.SetActive(hasPlayer);
            if (hasPlayer) {
                playerNames[i].text = playerConfigList[i].ShortName.ToUpper();
                playerExps[i].text = "+" + playerConfigList[i].playerCondition.matchExp + " EXP";
            }
        }

        continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());
        continueButton.onClick += HandleOnContinueButtonClick;
        SetInitialSelectedUIElement(continueButton.gameObject);
    }

    private void HandleOnContinueButtonClick() {
        // The handler removes itself first, so a second press cannot run the continue action
        // again.
        continueButton.onClick -= HandleOnContinueButtonClick;
        if (onContinueAction != null)
            onContinueAction();
    }
}
