/*
 * Runs the shot lesson on the shared cursor. The first click on the player whose id UpdateData set
 * selects the shooter and highlights the shot squares, chosen by which side the opponent team is
 * on. Once setCursorActive(true) has been called, a click on any highlighted square shoots there
 * against the opponent's GK. The ball's shot-ended or blocked event removes the listeners and
 * raises onShotEnd.
 */
using System;

public class TutorialShootController : TutorialController
{
    public event Action onShotShow;
    public event Action onShotEnd;

    private Team team;
    private Player shooter;
    private Ball ball;
    private bool isCursorActive;

    public void Init(Tutorial tutorial, Board board, Team team)
    {
        // The team is kept to reach its opponent's side and GK.
        this.team = team;

        InitCursor(tutorial, board, team);
    }

    public override void End()
    {
        // Ball listeners go before the base destroys the cursor.
        RemoveBallListeners();
        base.End();
    }

    public void UpdateData(string playerId)
    {
        // Detaches from the previous shot's ball. isCursorActive is not reset here and keeps its
        // last value.
        RemoveBallListeners();
        this.playerId = playerId;
        shooter = null;
        board.ClearActiveIndexList();
    }

    public void setCursorActive(bool isActive)
    {
        isCursorActive = isActive;
    }

    protected override void HandleOnCursorClick(SquareIndex index)
    {
        if (shooter == null)
        {
            Player selected = board.RetrievePlayerOnSquare(index);
            if (selected != null && selected.playerConfig.id == playerId)
            {
                shooter = selected;
                board.ShowShootActiveTileList(team.opponentTeam.isTeamOnLeft);
                if (onShotShow != null)
                    onShotShow();
            }
        }
        else if (isCursorActive && board.isIndexInActiveTileList(index))
        {
            ShootTo(index);
        }
    }

    private void ShootTo(SquareIndex index)
    {
        ShootData shootData = new ShootData();
        shootData.shooter = shooter;
        // team.GK is assigned by Tutorial.createPlayer when it places a GK config for that team.
        shootData.keeper = team.opponentTeam.GK;
        shootData.abilityData = AbilityDatabase.RetrieveAbilityData("shoot");
        shootData.shootRandomValue = new ActionMenuRandomParamValue(shooter.ShootParam, shooter.team);
        shootData.shootToIndex = index;

        board.ClearActiveIndexList();
        cursor.gameObject.SetActive(false);

        // Listeners are attached to the board's current ball before ShootTo runs.
        ball = board.ball;
        ball.OnShotEnded += HandleOnShotEnded;
        ball.OnBlocked += HandleOnShotBlocked;
        ShootController shootController = new ShootController(tutorial.scorecardBase, shooter, board);
        shootController.ShootTo(shootData);
    }

    private void HandleOnShotEnded(bool success, bool isTurnOver)
    {
        // The success and turnover flags are ignored, so any outcome ends the step.
        HandleOnShotBlocked();
    }

    private void HandleOnShotBlocked()
    {
        RemoveBallListeners();
        if (onShotEnd != null)
            onShotEnd();
    }

    private void RemoveBallListeners()
    {
        // After one call ball is null, so repeat calls do nothing.
        if (ball != null)
        {
            ball.OnShotEnded -= HandleOnShotEnded;
            ball.OnBlocked -= HandleOnShotBlocked;
            ball = null;
        }
    }
}
