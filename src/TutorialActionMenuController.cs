/*
 * Adds the action-menu route to the shared cursor base. A click on the player whose id UpdateData
 * set opens the action menu with only the lesson's own button enabled, then raises onMenuShow. A
 * dribble or ability chosen there is played by a new DribbleController or AbilityController, and
 * its completion raises onActionEnd. Init sets the cursor, scene and board, so it must run before
 * End. End unsubscribes from the menu before the base destroys the cursor.
 */
using System;

/// <summary>
/// Lets the lesson's player act as in a match: the cursor selects him, the action menu shows the lesson's
/// action button, and the action chosen there is played by the game's controllers.
/// </summary>
public class TutorialActionMenuController : TutorialController
{
    public event Action onMenuShow;
    public event Action onActionEnd;

    private PadButton actionButton;

    public void Init(Tutorial tutorial, Board board, Team team, PadButton actionButton)
    {
        this.actionButton = actionButton;

        InitCursor(tutorial, board, team);
        tutorial.actionMenu.OnDribble += HandleOnMenuDribble;
        tutorial.actionMenu.OnAbility += HandleOnMenuAbility;
    }

    public void UpdateData(string playerId)
    {
        // Called each time the lesson's Start step recreates the players, so clicks match the new
        // user player's config id.
        this.playerId = playerId;
    }

    public override void End()
    {
        tutorial.actionMenu.OnDribble -= HandleOnMenuDribble;
        tutorial.actionMenu.OnAbility -= HandleOnMenuAbility;
        base.End();
    }

    protected override void HandleOnCursorClick(SquareIndex index)
    {
        Player selected = board.RetrievePlayerOnSquare(index);
        if (selected != null && selected.playerConfig.id == playerId)
        {
            // Hiding the cursor also stops further clicks, since the base forwards clicks only
            // while the cursor is active.
            cursor.gameObject.SetActive(false);
            tutorial.actionMenu.Show(selected);
            // All buttons are disabled first and the lesson's button re-enabled after; in the
            // reverse order it would be disabled too.
            tutorial.actionMenu.DisableAllButtons();
            actionButton.SetActive(true);
            if (onMenuShow != null)
                onMenuShow();
        }
    }

    private void HandleOnMenuDribble(SquareIndex index)
    {
        // DoDribble is given as the callback that runs once the dribble menu accepts.
        tutorial.actionMenu.actionDribbleMenu.Accept(DoDribble);
    }

    private void DoDribble(DribbleData dribbleData)
    {
        tutorial.actionMenu.HideMenu();
        DribbleController dribbleController = new DribbleController(tutorial.match, board, dribbleData.dribbler, dribbleData.tackler);
        // The tackle-result callback ignores its result and simply ends the action.
        dribbleController.Dribble(dribbleData.dribbleAbilityData, dribbleData.dribbleIndex, dribbleData.indexList, false, dribbleData.tackleResult, tackleResult => HandleOnActionEnded());
    }

    private void HandleOnMenuAbility(CastAbilityData castAbilityData)
    {
        tutorial.actionMenu.HideMenu();
        AbilityController abilityController = new AbilityController(board);
        abilityController.Execute(castAbilityData, HandleOnActionEnded);
    }

    private void HandleOnActionEnded()
    {
        if (onActionEnd != null)
            onActionEnd();
    }
}
