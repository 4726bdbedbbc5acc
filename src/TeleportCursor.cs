/*
 * Cursor for choosing a teleport square within moveRadius of the player. It starts next to the
 * player and moves only onto active, valid, empty squares or back to the start. On every move it
 * previews, from the target square, which teammates could receive a pass or whether the ball
 * carrier could be tackled, and reports the square through OnUpdate. Accepting clears the board
 * and fires OnClick; cancelling clears it and fires OnCancel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TeleportCursor : MoveBaseArrow
{
	public Action<SquareIndex> OnClick;
    public Action<SquareIndex> OnUpdate;
    public Action OnCancel;

	private SquareIndex startIndex;
    private int moveRadius;

    public void Init(Board board, Player player, int moveRadius) 
	{
		InitArrow(board, player);
		this.moveRadius = moveRadius;

		startIndex = player.index;
        // The lists must exist before UpdateBoard, which clears them.
        currentReceiverList = new List<Player>();
        currentOpponentList = new List<Player>();

		isActive = true;

        currentIndex = getCorrectIndex();
        board.ShowActiveTileRadius(startIndex, moveRadius, false, false, false);
        UpdateBoard();
        
		board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
    }

    private void OnDestroy()
    {
		board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
    }

    /// <summary>
    /// This handler does not check isActive and does nothing when the raycast hits no square; a
    /// release on the start square cancels.
    /// </summary>
    private void OnCursorUp(Vector3 mousePosition) 
	{
		SquareIndex squareIndex;
		if (board.doRaycast(out squareIndex)) 
		{
			bool isSquareActive = board.isIndexInActiveTileList(squareIndex);
			if (isSquareActive) 
			{
                if (startIndex == squareIndex)
                {
                    Cancel();
                }
                else if (currentIndex == squareIndex) 
				{
					// confirm teleport!!
					DoAccept();
				}
				else 
				{
					// move to square
					MoveTo(squareIndex);
				}
			}
			else 
			{
				Cancel();
			}
		}
	}

    /// <summary>
    /// Tries the square the player faces, then y-1, then y+1, then the square behind. For a player
    /// at (5,5) who is not flipped it tries (6,5), (5,4) and (5,6), then returns (4,5) without
    /// checking it.
    /// </summary>
    SquareIndex getCorrectIndex()
    {
        SquareIndex index;
        if (player.IsFlipped)
        {
            index = new SquareIndex(player.index.x - 1, player.index.y);
        }
        else
        {
            index = new SquareIndex(player.index.x + 1, player.index.y);
        }
        if (!isIndexCorrect(index))
        {
            index = new SquareIndex(player.index.x, player.index.y - 1);
        }
        if (!isIndexCorrect(index))
        {
            index = new SquareIndex(player.index.x, player.index.y + 1);
        }
        if (!isIndexCorrect(index))
        {
            if (player.IsFlipped)
            {
                index = new SquareIndex(player.index.x + 1, player.index.y);
            }
            else
            {
                index = new SquareIndex(player.index.x - 1, player.index.y);
            }
        }
        return index;
    }


    /// <summary>
    /// A square qualifies when it is in bounds, valid and free of players.
    /// </summary>
    private bool isIndexCorrect(SquareIndex index)
    {
        bool isOnBounds = board.IsOnBounds(index);
        bool isValidIndex = board.IsValidIndex(index);
        bool isPlayerOnSquare = board.IsPlayerOnSquare(index);
        return isOnBounds && isValidIndex != false && isPlayerOnSquare == false;
    }

    /// <summary>
    /// Nothing happens while the cursor sits on the start square.
    /// </summary>
    protected override void DoAccept() 
	{
		if (currentIndex != startIndex)
        {
            // move
            board.Clear();

			if (OnClick != null) 
			{
                OnClick (currentIndex);
			}
        }
    }

	protected override void DoCancel() 
	{
        board.Clear();
		if (OnCancel != null) 
		{
			OnCancel();
		}
	}

	protected override void MoveTo(SquareIndex index)
	{
        CheckMoveToIndex(index);
	}

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the start square is always accepted. A rejected
    /// square inside the square-shaped radius makes the search step one square further, in the
    /// direction from the cursor to the click, and try again. Example: start (5,5), radius 3,
    /// cursor (6,5), click on an occupied (7,5). It tries (8,5), then (9,5), which fails and, being
    /// 4 columns out, ends the search.
    /// </summary>
    private void CheckMoveToIndex(SquareIndex index)
    {
        bool isSquareActive = board.isIndexInActiveTileList(index);
        bool isValidSquare = board.IsValidIndex(index);
        bool isPlayer = board.RetrievePlayerOnSquare(index) != null;

        if (isSquareActive && isValidSquare != false && isPlayer == false || (index.Equals(startIndex)))
        {
            currentIndex = index;

            transform.position = board.IndexToWorld(currentIndex);
            player.Flip(currentIndex.x < startIndex.x);

            UpdateBoard();

            Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
        }
        else
        {
            int distanceX = index.x - startIndex.x;
            int distanceY = index.y - startIndex.y;

            if ((Math.Abs(distanceX) <= moveRadius) && (Math.Abs(distanceY) <= moveRadius))
            {
                int directionX = index.x - currentIndex.x;
                int directionY = index.y - currentIndex.y;
                if (directionX != 0)
                {
                    directionX = Math.Sign(directionX);
                }
                if (directionY != 0)
                {
                    directionY = Math.Sign(directionY);
                }
                int newX = index.x + directionX;
                int newY = index.y + directionY;
                SquareIndex newIndex = new SquareIndex(newX, newY);
                CheckMoveToIndex(newIndex);
            }
        }

    }

    /// <summary>
    /// Previews from the target square. A ball carrier gets the receivers reachable from there. If
    /// the opponents hold the ball and the player can tackle, their carrier is listed when a tackle
    /// from there would reach.
    /// </summary>
    private void UpdateBoard()
    {
        currentReceiverList.Clear();
        currentOpponentList.Clear();
        if (player.team.hasTheBall)
        {
            if (player.hasTheBall == true)
            {
                currentReceiverList = board.retrieveCanPassToPlayerList(player, currentIndex);
            }
        }
        else if(player.team.opponentTeam.hasTheBall && player.CanTackle)
        {
            AbilityData tackleAbilityData = AbilityDatabase.RetrieveAbilityData("tackle");
            Player opponent = player.team.opponentTeam.playerWithTheBall;
            if (opponent != null && board.CanTackleOrDribbleToIndex(player, currentIndex, opponent.index, tackleAbilityData, true))
            {
                currentOpponentList.Add(opponent);
            }
        }
        board.UpdateTeleportTileList(startIndex, currentIndex);

        if (OnUpdate != null)
        {
            OnUpdate(currentIndex);
        }
    }
}
