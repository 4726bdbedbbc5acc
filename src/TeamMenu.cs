/*
 * Fills name and stat slots by index from the current team's players. It then gives the back
 * button the controlling team's input and raises OnCancel when it is pressed.
 */
using System;
using UnityEngine.UI;

// The in-match options: the current team's players with their SP and AP, and a back button.
public class TeamMenu : UIMenu {
    public Text title;
    public Text[] playerNames;
    public Text[] playerStats;
    public PadButton backButton;

    public event Action OnCancel;

    public void Init(Game game, TeamController teamController, bool showStats) {
        Team team = game.match.currentTeam;
        title.text = team.teamConfig.name.ToUpper();

        // playerStats must have at least as many entries as playerNames, because both are indexed
        // by i.
        for (int i = 0; i < playerNames.Length; i++) {
            // Slots past the team size are hidden; e.g. 5 slots and 3 players hide slots 3 and 4.
            bool hasPlayer = i < team.playerList.Count;
            playerNames[i].gameObject.SetActive(hasPlayer);
            playerStats[i].gameObject.SetActive(hasPlayer && showStats);
            if (hasPlayer) {
                PlayerCondition playerCondition = team.playerList[i].playerConfig.playerCondition;
                playerNames[i].text = team.playerList[i].playerConfig.ShortName.ToUpper();
                // Text is filled even when showStats hides the stat line.
                playerStats[i].text = "SP " + playerCondition.SP + "  AP " + playerCondition.AP;
            }
        }

        backButton.SetText(LocalisationManager.Retrieve("back").ToUpper());
        // Each Init adds another handler, so OnCancel fires once for each Init call made.
        backButton.onClick += HandleOnBackButtonClick;
        backButton.SetInputController(teamController.inputController);
        SetInitialSelectedUIElement(backButton.gameObject);
    }

    private void HandleOnBackButtonClick() {
        if (OnCancel != null)
            OnCancel();
    }
}
