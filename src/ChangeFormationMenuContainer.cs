/*
 * Wires up a formation screen. The field shows the team's players in the formation found by game
 * mode and formation id, the selector's changes redraw the field, and the ability list stays empty
 * until a player is entered.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeFormationMenuContainer : MonoBehaviour
{
    public ChangeFormationMenu_Field field;
    public ChangeFormationMenu_FormationSelector formationMenu;
    public ChangeFormationMenu_AbilityList abilityList;

    public void Init(TeamConfig teamConfig, bool useAwayKit, List<PlayerConfig> playerConfigList, string tournamentId, string gameMode, bool showUnnominated)
    {
        FormationData formationData = FormationDatabase.RetrieveFormationData(gameMode, teamConfig.formationId);
        field.Init(playerConfigList, teamConfig, useAwayKit, formationData, gameMode, showUnnominated);
        formationMenu.Init(teamConfig.formationId, gameMode);
        formationMenu.OnFormationChange += field.UpdateFormation;

        abilityList.ShowEmpty();
        field.OnPlayerEnter += HandleOnPlayerEnter;
    }

    /// <summary>
    /// Toggles all three parts together.
    /// </summary>
    public void SetEnabled(bool isEnabled)
    {
        field.SetEnabled(isEnabled);
        formationMenu.SetMenuEnabled(isEnabled);
        abilityList.SetMenuEnabled(isEnabled);
    }

    public void OnInputMethodChange(InputMode inputMode)
    {
        // Only the field reacts to input mode changes.
        field.OnInputMethodChange(inputMode);
    }

    private void HandleOnPlayerEnter(PlayerConfig playerConfig, PlayerConfig heldPlayerConfig)
    {
        // Shows the entered player's abilities; the held player is ignored.
        abilityList.Init(playerConfig.playerCondition.RetrieveAbilities(true));
    }
}
