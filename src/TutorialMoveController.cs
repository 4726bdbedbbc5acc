/*
 * Runs the move lesson on the shared cursor. The first click must hit the player whose id
 * updateData set; this highlights his move range and moves the cursor to the target square. A
 * click on the target walks him there along a breadth-first path that avoids one given square and
 * occupied squares. Clicks on other highlighted squares raise OnMoveUpdate. Either move callback
 * clears the selection and raises onMoveEnd. Call updateData before each attempt to reset the
 * selection and highlights.
 */
using System;
using System.Collections.Generic;

public class TutorialMoveController : TutorialController
{
    public event Action onMoveShow;
    public event Action<SquareIndex> OnMoveUpdate;
    public event Action onMoveEnd;

    private Player player;
    private SquareIndex indexToMove;
    private SquareIndex indexToAvoid;

    public void Init(Tutorial tutorial, Board board, Team team)
    {
        InitCursor(tutorial, board, team);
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

    protected override void HandleOnCursorClick(SquareIndex index)
    {
        // Unlike the pass and shoot controllers, there is no isCursorActive gate: any forwarded
        // click can select or move.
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
            // The tackle-result callback and the normal end both finish through HandleOnMoveEnded.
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
        // previous maps each reached square to the one it was reached from; the start maps to
        // itself, so it counts as visited.
        Dictionary<SquareIndex, SquareIndex> previous = new Dictionary<SquareIndex, SquareIndex>();
        Queue<SquareIndex> queue = new Queue<SquareIndex>();
        queue.Enqueue(player.index);
        previous[player.index] = player.index;
        // Stops as soon as the target has been reached or nothing is left to explore.
        while (!previous.ContainsKey(indexToMove) && queue.Count > 0)
        {
            SquareIndex index = queue.Dequeue();
            foreach (SquareIndex next in board.RetrieveAdjacentIndexList(index, 1, false, false))
            {
                // Occupied squares are never entered, so the target must be empty to be reached.
                if (!previous.ContainsKey(next) && next != indexToAvoid && !board.IsPlayerOnSquare(next))
                {
                    previous[next] = index;
                    queue.Enqueue(next);
                }
            }
        }

        List<SquareIndex> path = new List<SquareIndex>();
        // Walks back from the target to the player, inserting at the front so the path runs from
        // the first step to the target. From (1,1) to (1,3) via (1,2), it gives [(1,2),(1,3)]. If
        // the target was never reached, previous[index] throws KeyNotFoundException.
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
