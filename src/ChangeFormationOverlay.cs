using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeFormationOverlay : UIMenu {
    public Text title;
    public PadButton continueButton;
    public Transform container;

    private ChangeFormationMenuContainer changeFormationContainer;
    private Team team;
    private Action onEndAction;

    public void Init(Team team, MatchConfig matchConfig, Action onEndAction) {
        this.team = team;
        this.onEndAction = onEndAction;

        title.text = team.teamConfig.name.ToUpper();

        changeFormationContainer = Instantiate(GameUIMenuDatabase.Instance.changeFormationContainerPrefab).GetComponent<ChangeFormationMenuContainer>();
        changeFormationContainer.Init(team.teamConfig, team.useAwayKit, team.playerConfigList, matchConfig.tournamentId, matchConfig.gameMode, false);
        changeFormationContainer.transform.SetParent(container);
        changeFormationContainer.transform.localPosition = Vector3.zero;
        changeFormationContainer.transform.localScale = Vector3.one;

        continueButton.SetText(LocalisationManager.Retrieve("continue").ToUpper());
        continueButton.onClick += HandleOnContinueButtonClick;
        SetInitialSelectedUIElement(continueButton.gameObject);
    }

    public override void SetInputController(InputController inputController) {
        base.SetInputController(inputController);
        continueButton.SetInputController(inputController);
    }

    protected override void HandleOnInputModeChange(InputMode inputMode) {
        base.HandleOnInputModeChange(inputMode);
        changeFormationContainer.OnInputMethodChange(inputMode);
    }

    // The new order is the formation order; each player newly on the field uses up a substitution.
    private void HandleOnContinueButtonClick() {
        continueButton.onClick -= HandleOnContinueButtonClick;

        int numPlayersOnField = team.playerList.Count;
        List<PlayerConfig> fieldPlayerConfigList = team.playerConfigList.GetRange(0, numPlayersOnField);
        List<PlayerConfig> playerConfigList = changeFormationContainer.field.FormationPlayerConfigList;
        for (int i = 0; i < playerConfigList.Count; i++) {
            playerConfigList[i].playerCondition.formationIndex = i;
            if (i < numPlayersOnField && !fieldPlayerConfigList.Contains(playerConfigList[i])) {
                team.numAvailableSubs--;
            }
        }
        team.teamConfig.formationId = changeFormationContainer.formationMenu.CurrentFormationId;
        team.playerConfigList = playerConfigList;

        if (onEndAction != null)
            onEndAction();
    }
}
