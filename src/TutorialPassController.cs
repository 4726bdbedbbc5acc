/*
 * Runs the pass lesson on the shared cursor. The first click on the player whose id UpdateData set
 * makes him aim and highlights his pass range. After setCursorActive(true), a click on the
 * receiver square plays the pass, while other highlighted squares raise onPassUpdate. Before
 * passing, onToxicPass fires if any opponent lies on the line to the receiver, and the pass still
 * goes ahead. The ball's pass-ended or blocked event removes the listeners and raises onPassEnd.
 */
using System;

public class TutorialPassController : TutorialController
{
    public event Action onPassShow;
    public event Action onPassUpdate;
    public event Action onPassEnd;
    public event Action onToxicPass;

    private Player passer;
    private Ball ball;
    private SquareIndex receiverIndex;
    private bool isCursorActive;

    public void Init(Tutorial tutorial, Board board, Team team)
    {
        InitCursor(tutorial, board, team);
    }

    public override void End()
    {
        // Ball listeners are removed before the base clears highlights and destroys the cursor.
        RemoveBallListeners();
        base.End();
    }

    public void UpdateData(SquareIndex receiverIndex, string playerId)
    {
        // Detaches from a ball left over from a previous pass, so its later events no longer reach
        // this controller.
        RemoveBallListeners();
        this.receiverIndex = receiverIndex;
        this.playerId = playerId;
        passer = null;
        // Clicks on target squares are ignored until setCursorActive(true) is called again.
        isCursorActive = false;
        board.ClearActiveIndexList();
    }

    public void setCursorActive(bool isActive)
    {
        isCursorActive = isActive;
    }

    protected override void HandleOnCursorClick(SquareIndex index)
    {
        // Selection needs no isCursorActive; only the receiver and update branches check it.
        if (passer == null)
        {
            Player selected = board.RetrievePlayerOnSquare(index);
            if (selected != null && selected.playerConfig.id == playerId)
            {
                passer = selected;
                passer.AimPass();
                board.ShowActiveTileRadius(passer.index, passer.PassNumSquares, true, false, false);
                if (onPassShow != null)
                    onPassShow();
            }
        }
        else if (isCursorActive && index == receiverIndex)
        {
            PassTo();
        }
        else if (isCursorActive && board.isIndexInActiveTileList(index))
        {
            if (onPassUpdate != null)
                onPassUpdate();
        }
    }

    private void PassTo()
    {
        PassData passData = new PassData();
        passData.passer = passer;
        passData.passToIndex = receiverIndex;
        passData.abilityData = AbilityDatabase.RetrieveAbilityData("pass");
        passData.passRandomValue = new ActionMenuRandomParamValue(passer.PassParam, passer.team);

        // The opponent check runs on the squares in a straight line from passer to receiver.
        if (board.RetrieveOpponentListOnPass(board.RetrieveSquareListInLine(passer.index, receiverIndex), passer, passData.abilityData, false).Count > 0)
        {
            if (onToxicPass != null)
                onToxicPass();
        }

        // Clearing the gate and hiding the cursor means no further click is handled until the next
        // UpdateData and setCursorActive.
        board.ClearActiveIndexList();
        cursor.gameObject.SetActive(false);
        isCursorActive = false;

        // The current board ball is captured and subscribed to before the pass starts, so an end
        // raised during PassTo still arrives.
        ball = board.ball;
        ball.OnPassEnded += HandleOnPassEnded;
        ball.OnBlocked += HandleOnPassBlocked;
        PassController passController = new PassController(tutorial.scorecardBase, passer, board);
        passController.PassTo(passData);
    }

    private void HandleOnPassEnded(bool success, bool isTurnOver, bool isOffside)
    {
        // The success, turnover and offside flags are ignored, so any outcome ends the lesson
        // step.
        HandleOnPassBlocked();
    }

    private void HandleOnPassBlocked()
    {
        RemoveBallListeners();
        if (onPassEnd != null)
            onPassEnd();
    }

    private void RemoveBallListeners()
    {
        // Can be called repeatedly: after the first call ball is null and nothing happens.
        if (ball != null)
        {
            ball.OnPassEnded -= HandleOnPassEnded;
            ball.OnBlocked -= HandleOnPassBlocked;
            ball = null;
        }
    }
}
