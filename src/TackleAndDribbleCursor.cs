/*
 * Target cursor for tackles and dribbles. The board supplies the squares the ability can reach,
 * and the cursor starts on a likely target. Each move recomputes the movement path and redraws the
 * tiles. Events report the player on the chosen square, the accepted target, or a cancel. The
 * player's own square is always a legal cursor spot and works as a neutral position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TackleAndDribbleCursor : BaseArrow 
{
	public event Action<SquareIndex> OnClick;
	public event Action<Player> OnChange;
	public event Action OnCancel;

    private AbilityData abilityData;
    private bool isTackle;
    
	public List<SquareIndex> indexList { get; private set; }

    public void Init(Board board, Player player, AbilityData abilityData, bool isTackle)
    {
        base.InitArrow(board, player);
        this.player = player;
        this.abilityData = abilityData;
        this.isTackle = isTackle;
        
		isActive = true;

        // Created before UpdateBoard, which passes this list to the board.
        indexList = new List<SquareIndex>();

        // UpdateBoard runs before MoveTo because MoveTo tests the target against the board's
        // active tile list.
        UpdateBoard();
        MoveTo(RetrieveInitialIndex());

        if (board.gameCamera.IsAuto)
        {
            board.gameCamera.MoveToIndex(player.index);
        }


		board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
    }

    /// <summary>
    /// Switching ability redraws the reach and picks the starting target again, as Init does.
    /// </summary>
    public void UpdateAbility(AbilityData abilityData)
    {
        this.abilityData = abilityData;
        UpdateBoard();
        MoveTo(RetrieveInitialIndex());
    }

    /// <summary>
    /// True only when the square is both in bounds and valid on the board.
    /// </summary>
    private bool isIndexCorrect(SquareIndex index) 
	{
        bool isOnBounds = board.IsOnBounds(index);
		bool isValidIndex = board.IsValidIndex(index);

        return isOnBounds && isValidIndex;
	}

    /// <summary>
    /// A release on the current square accepts, on another active square moves the cursor, and
    /// anywhere else cancels.
    /// </summary>
    private void OnCursorUp(Vector3 mousePosition) 
	{
		if (!isActive) 
		{
			return;
		}

		SquareIndex squareIndex;
		if (board.doRaycast(out squareIndex)) 
		{
			bool isSquareActive = board.isIndexInActiveTileList(squareIndex);

            if (isSquareActive)
            {
                if (currentIndex == squareIndex)
                {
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
		else
        {
            Cancel();
        }
	}

    /// <summary>
    /// For a tackle, picks the ball carrier's square if it is in reach; for a dribble, picks the
    /// first square in the board's list that holds an opposing player. Otherwise the cursor starts
    /// on the player's own square.
    /// </summary>
    private SquareIndex RetrieveInitialIndex()
    {
        List<SquareIndex> initialIndexList = board.RetrieveTackleOrDribbleIndexList(player.index, abilityData);

        if (isTackle)
        {
            if (player.team.opponentTeam.hasTheBall && initialIndexList.Contains(player.team.opponentTeam.playerWithTheBall.index))
            {
                return player.team.opponentTeam.playerWithTheBall.index;
            }
        }
        else
        {
            foreach (SquareIndex squareIndex in initialIndexList)
            {
                Player otherPlayer = board.RetrievePlayerOnSquare(squareIndex);
                if (otherPlayer != null && otherPlayer.team != player.team)
                {
                    return otherPlayer.index;
                }
            }
        }
        return player.index;

    }

    private void OnDestroy()
    {
		board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
    }

	/// <summary>
	/// The move is checked again here, so landing on an active square does not by itself fire
	/// OnClick.
	/// </summary>
	protected override void DoAccept() 
	{
        if (isActive) 
		{
            bool canMoveToIndex = board.CanTackleOrDribbleToIndex(player, player.index, currentIndex, abilityData, isTackle);
            if (canMoveToIndex && OnClick != null) 
			{
				OnClick(currentIndex);
			}
		}
	}

	protected override void DoCancel() 
	{
		if (OnCancel != null) 
		{
			OnCancel();
		}
	}

    /// <summary>
    /// The path is recomputed before the board redraw that uses it, and then the cursor and the
    /// player's facing follow. OnChange receives null when the square is empty, and the move sound
    /// plays only when the cursor leaves the player's own square.
    /// </summary>
    protected override void MoveTo(SquareIndex moveToIndex) 
	{
        if (board.isIndexInActiveTileList(moveToIndex) || moveToIndex == player.index)
        {
            UpdateCurrentIndex(moveToIndex);

            UpdateBoard();

            transform.position = board.IndexToWorld(currentIndex);

            player.Flip(moveToIndex.x < player.index.x);

            Player playerOnSquare = board.RetrievePlayerOnSquare(currentIndex);

            if (OnChange != null)
            {
                OnChange(playerOnSquare);
            }

            if (moveToIndex != player.index)
            {
                Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
            }
                
        }
    }

    private void UpdateCurrentIndex(SquareIndex index)
    {
        currentIndex = index;
        indexList.Clear();
        indexList = board.RetrieveTackleOrDribbleMoveIndexList(player.index, currentIndex, abilityData);
    }

    /// <summary>
    /// The active list is cleared before the reach tiles are rebuilt, and the path is then drawn
    /// with the result of CanTackleOrDribbleToIndex for the current target.
    /// </summary>
    private void UpdateBoard()
    {
        board.ClearActiveIndexList();
        bool canMoveToIndex = board.CanTackleOrDribbleToIndex(player, player.index, currentIndex, abilityData, isTackle);
        board.InitTackleOrDribbleTileList(player.index, abilityData);
        board.UpdateTackleTileList(player.index, currentIndex, indexList, canMoveToIndex);
    }

}
