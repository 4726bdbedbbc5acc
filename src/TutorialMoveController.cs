using System;
using System.Collections.Generic;

public class TutorialMoveController
{
    public event Action onMoveShow;
    public event Action<SquareIndex> OnMoveUpdate;
    public event Action onMoveEnd;

    private Tutorial tutorial;
    private Board board;
    private Cursor cursor;
    private Player player;
    private string playerId;
    private SquareIndex indexToMove;
    private SquareIndex indexToAvoid;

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
        board.ClearActiveIndexList();
        UnityEngine.Object.Destroy(cursor.gameObject);
    }

    public void updateData(string playerId, SquareIndex indexToMove, SquareIndex indexToAvoid)
    {
        this.playerId = playerId;
        this.indexToMove = indexToMove;
        this.indexToAvoid = indexToAvoid;
        player = null;
        board.ClearActiveIndexList();
    }

    public void setButtonsEnabled(bool isEnabled)
    {
        tutorial.actionListMenu.SetMenuEnabled(isEnabled);
    }

    public void ShowCursor(SquareIndex index)
    {
        cursor.gameObject.SetActive(true);
        cursor.MoveTo(index);
    }

    private void HandleOnCursorClick(SquareIndex index)
    {
        if (!cursor.gameObject.activeSelf)
        {
            return;
        }

        if (player == null)
        {
            Player selected = board.RetrievePlayerOnSquare(index);
            if (selected != null && selected.playerConfig.id == playerId)
            {
                player = selected;
                board.ShowActiveTileRadius(player.index, player.MoveNumSquares, false, true, false);
                cursor.MoveTo(indexToMove);
                if (onMoveShow != null)
                    onMoveShow();
            }
        }
        else if (index == indexToMove)
        {
            board.ClearActiveIndexList();
            cursor.gameObject.SetActive(false);
            MoveController moveController = new MoveController(tutorial.gameCamera, tutorial.match, player, tutorial.actionMenu, board);
            moveController.MoveTo(RetrievePath(), HandleOnMoveEnded, tackleResult => HandleOnMoveEnded());
        }
        else if (board.isIndexInActiveTileList(index))
        {
            if (OnMoveUpdate != null)
                OnMoveUpdate(index);
        }
    }

    private List<SquareIndex> RetrievePath()
    {
        Dictionary<SquareIndex, SquareIndex> previous = new Dictionary<SquareIndex, SquareIndex>();
        Queue<SquareIndex> queue = new Queue<SquareIndex>();
        queue.Enqueue(player.index);
        previous[player.index] = player.index;
        while (!previous.ContainsKey(indexToMove) && queue.Count > 0)
        {
            SquareIndex index = queue.Dequeue();
            foreach (SquareIndex next in board.RetrieveAdjacentIndexList(index, 1, false, false))
            {
                if (!previous.ContainsKey(next) && next != indexToAvoid && !board.IsPlayerOnSquare(next))
                {
                    previous[next] = index;
                    queue.Enqueue(next);
                }
            }
        }

        List<SquareIndex> path = new List<SquareIndex>();
        for (SquareIndex index = indexToMove; index != player.index; index = previous[index])
        {
            path.Insert(0, index);
        }
        return path;
    }

    private void HandleOnMoveEnded()
    {
        player = null;
        if (onMoveEnd != null)
            onMoveEnd();
    }
}
