/*
 * Walks one player through a tutorial in two phases: first a move to moveToIndex, then a tackle on
 * whoever stands on tackleToIndex. The first click picks the player and shows that phase's tiles
 * while the cursor jumps to the target square. A second click on the target acts. The end of the
 * move sets hasMoved, so the next pick opens the tackle phase. updateData sets the targets and
 * resets the phase before each exercise.
 */
using System;

public class TutorialTackleController : TutorialController
{
    public event Action onMoveEnd;
    public event Action onTackleShow;
    public event Action onTackleEnd;

    private Player tackler;
    private SquareIndex moveToIndex;
    private SquareIndex tackleToIndex;
    private bool hasMoved;

    public void Init(Tutorial tutorial, Board board, Team team, string playerId)
    {
        this.playerId = playerId;

        InitCursor(tutorial, board, team);
    }

    /// <summary>
    /// Back to the move phase: the selection, the move flag and the highlighted tiles are all
    /// cleared.
    /// </summary>
    public void updateData(SquareIndex moveToIndex, SquareIndex tackleToIndex)
    {
        this.moveToIndex = moveToIndex;
        this.tackleToIndex = tackleToIndex;
        tackler = null;
        hasMoved = false;
        board.ClearActiveIndexList();
    }

    protected override void HandleOnCursorClick(SquareIndex index)
    {
        // With nothing selected, only a click on the player whose config id matches playerId does
        // anything.
        if (tackler == null)
        {
            Player selected = board.RetrievePlayerOnSquare(index);
            if (selected != null && selected.playerConfig.id == playerId)
            {
                tackler = selected;
                if (!hasMoved)
                {
                    board.ShowActiveTileRadius(tackler.index, tackler.MoveNumSquares, false, true, false);
                    cursor.MoveTo(moveToIndex);
                }
                else
                {
                    board.InitTackleOrDribbleTileList(tackler.index, AbilityDatabase.RetrieveAbilityData("tackle"));
                    cursor.MoveTo(tackleToIndex);
                    if (onTackleShow != null)
                        onTackleShow();
                }
            }
        }
        else if (!hasMoved && index == moveToIndex)
        {
            // Only the target square is accepted once a player is picked. The cursor stays hidden
            // until the move ends.
            board.ClearActiveIndexList();
            cursor.gameObject.SetActive(false);
            tackler.Move(board.RetrieveSquareListInLine(tackler.index, moveToIndex), false);
            // HandleOnMoveEnded unsubscribes itself, so a later move of this player does not
            // advance the tutorial again.
            tackler.OnMoveEnded += HandleOnMoveEnded;
        }
        else if (hasMoved && index == tackleToIndex)
        {
            board.ClearActiveIndexList();
            cursor.gameObject.SetActive(false);
            TackleData tackleData = TackleController.CreateRandomTackleData(board, tackler, board.RetrievePlayerOnSquare(tackleToIndex), "tackle");
            TackleController tackleController = new TackleController(tutorial.match, board, tackler, tackleData.dribbler);
            tackleController.Tackle(tackleData.tackleAbilityData, tackleData.dribbleAbilityData, tackleData.tackleIndex, tackleData.indexList, false, tackleData.tackleResult, HandleOnTackleEnded);
        }
    }

    private void HandleOnMoveEnded()
    {
        tackler.OnMoveEnded -= HandleOnMoveEnded;
        // The player must be picked again, and with hasMoved set that pick opens the tackle phase.
        tackler = null;
        hasMoved = true;
        if (onMoveEnd != null)
            onMoveEnd();
    }

    private void HandleOnTackleEnded(TackleResult tackleResult)
    {
        // hasMoved stays true, so picking the player again shows the tackle tiles until updateData
        // resets the phase.
        tackler = null;
        if (onTackleEnd != null)
            onTackleEnd();
    }
}
