using System;

public class TutorialPassController
{
    public event Action onPassShow;
    public event Action onPassUpdate;
    public event Action onPassEnd;
    public event Action onToxicPass;

    private Tutorial tutorial;
    private Board board;
    private Cursor cursor;
    private Player passer;
    private Ball ball;
    private string playerId;
    private SquareIndex receiverIndex;
    private bool isCursorActive;

    public void Init(Tutorial tutorial, Board board, Team team)
    {
        this.tutorial = tutorial;
        this.board = board;

        cursor = Singleton<EntityDatabase>.Instance.instantiateCursor();
        cursor.Init(board, team, SquareIndex.zero);
        cursor.gameObject.SetActive(false);
        cursor.onClick += HandleOnCursorClick;
    }

    public void End()
    {
        RemoveBallListeners();
        board.ClearActiveIndexList();
        UnityEngine.Object.Destroy(cursor.gameObject);
    }

    public void UpdateData(SquareIndex receiverIndex, string playerId)
    {
        RemoveBallListeners();
        this.receiverIndex = receiverIndex;
        this.playerId = playerId;
        passer = null;
        isCursorActive = false;
        board.ClearActiveIndexList();
    }

    public void ShowCursor(SquareIndex index)
    {
        cursor.gameObject.SetActive(true);
        cursor.MoveTo(index);
    }

    public void setCursorActive(bool isActive)
    {
        isCursorActive = isActive;
    }

    private void HandleOnCursorClick(SquareIndex index)
    {
        if (!cursor.gameObject.activeSelf)
        {
            return;
        }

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

        if (board.RetrieveOpponentListOnPass(board.RetrieveSquareListInLine(passer.index, receiverIndex), passer, passData.abilityData, false).Count > 0)
        {
            if (onToxicPass != null)
                onToxicPass();
        }

        board.ClearActiveIndexList();
        cursor.gameObject.SetActive(false);
        isCursorActive = false;

        ball = board.ball;
        ball.OnPassEnded += HandleOnPassEnded;
        ball.OnBlocked += HandleOnPassBlocked;
        PassController passController = new PassController(tutorial.scorecardBase, passer, board);
        passController.PassTo(passData);
    }

    private void HandleOnPassEnded(bool success, bool isTurnOver, bool isOffside)
    {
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
        if (ball != null)
        {
            ball.OnPassEnded -= HandleOnPassEnded;
            ball.OnBlocked -= HandleOnPassBlocked;
            ball = null;
        }
    }
}
