/*
 * Lets a team change formation and players mid-match in an overlay. A formation container is built
 * from a prefab and placed in this menu; each swap is checked against the team's remaining
 * substitutions, and Continue writes the chosen order into the team and calls onEndAction.
 */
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
        // Local position and scale are reset after parenting so the container sits at the holder's
        // origin at the holder's scale.
        changeFormationContainer.transform.SetParent(container);
        changeFormationContainer.transform.localPosition = Vector3.zero;
        changeFormationContainer.transform.localScale = Vector3.one;
        changeFormationContainer.field.OnSwap += HandleOnFieldSwap;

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

    // A swap that brings on more bench players than the team has substitutions left is undone.
    private void HandleOnFieldSwap(FormationMenuPlayer fromPlayer, FormationMenuPlayer toPlayer) {
        // Example: with one substitution left, the first bench player brought on counts 1 and
        // stays; bringing on a second makes 2 > 1, and that swap is reverted. Swaps among players
        // already on the field count nothing.
        if (NumPlayersBroughtOn(changeFormationContainer.field.FormationPlayerConfigList) > team.numAvailableSubs) {
            changeFormationContainer.field.RevertLastSwap();
        }
    }

    // Each player newly on the field, of those in the given formation order, uses up a substitution.
    private int NumPlayersBroughtOn(List<PlayerConfig> playerConfigList) {
        int numPlayersOnField = team.playerList.Count;
        // The team's list still holds the order from before this overlay, since it is only
        // replaced on Continue; its first entries are the players now on the field.
        List<PlayerConfig> fieldPlayerConfigList = team.playerConfigList.GetRange(0, numPlayersOnField);
        return playerConfigList.GetRange(0, numPlayersOnField).FindAll(p => !fieldPlayerConfigList.Contains(p)).Count;
    }

    // The new order is the formation order.
    private void HandleOnContinueButtonClick() {
        // Unsubscribed first so that a repeated click does not run the update and the end action
        // again.
        continueButton.onClick -= HandleOnContinueButtonClick;

        List<PlayerConfig> playerConfigList = changeFormationContainer.field.FormationPlayerConfigList;
        for (int i = 0; i < playerConfigList.Count; i++) {
            playerConfigList[i].playerCondition.formationIndex = i;
        }
        // Counted before the list is replaced below; afterwards the comparison would be against
        // the new list and would give 0.
        team.numAvailableSubs -= NumPlayersBroughtOn(playerConfigList);
        team.teamConfig.formationId = changeFormationContainer.formationMenu.CurrentFormationId;
        team.playerConfigList = playerConfigList;

        if (onEndAction != null)
            onEndAction();
    }
}
