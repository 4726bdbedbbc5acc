/*
 * Aiming cursor for a shot, starting on the opponent goal square. Each move recomputes the shot
 * path for the chosen ability and cuts it at the first barrier. It then finds blocking opponents,
 * redraws the tiles and the menu, and shows either the straight or the curved arrow. Cursor
 * releases drive it: accepting fires onClick with the target, and a release outside the
 * highlighted tiles cancels.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ShootArrow : BaseArrow
{
    public Action<SquareIndex> onClick;
    public Action onCancel;
    private SquareIndex startIndex;
    private ActionShootMenu actionShootMenu;

    public NormalShootArrow normalShootArrow;
    public CurveShootArrow curveShootArrow;

    public List<SquareIndex> indexList { get; protected set; }
    public List<Player> opponentList { get; protected set; }

    private SquareIndex endIndex;

    /// <summary>
    /// Unsubscribes the handler added at the end of Init.
    /// </summary>
    private void OnDestroy()
    {
		board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
    }

    public void Init(Board board, Player player, ActionShootMenu actionShootMenu)
    {
        base.InitArrow(board, player);

        this.startIndex = player.index;
        currentIndex = board.RetrieveGoalSquareIndex(player.team.opponentTeam.isTeamOnLeft);
        this.actionShootMenu = actionShootMenu;

        isActive = true;
        this.endIndex = this.currentIndex;

        normalShootArrow.Init(board);
        curveShootArrow.Init(board);

        // The active tiles shown here are what MoveTo and OnCursorUp later test clicks against.
        board.ShowShootActiveTileList(player.team.opponentTeam.isTeamOnLeft);
        player.Flip(currentIndex.x < startIndex.x);
        if (board.gameCamera.IsAuto)
        {
            board.gameCamera.MoveToIndex(currentIndex);
        }
        UpdateData();

		board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
    }

	/// <summary>
	/// A release on the aimed square accepts, on another active square moves the aim, and anywhere
	/// else, including off the board, cancels.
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
				if (squareIndex == currentIndex) 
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

	protected override void MoveTo(SquareIndex index) 
	{
        if (board.isIndexInActiveTileList(index))
        {
            currentIndex = index;
            UpdateData();

            Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
        }
    }

    /// <summary>
    /// Truncation example: a path a, b, c, d with a barrier on c becomes a, b, c, and the arrow
    /// ends at c while currentIndex stays d.
    /// </summary>
    public void UpdateData()
    {
        endIndex = currentIndex;
        indexList = board.RetrieveIndexListInShot(actionShootMenu.currentAbility, startIndex, currentIndex);
        for (int i = 0; i < indexList.Count; i++)
        {
            SquareIndex index = indexList[i];
            if (board.HasSquareBarrier(index))
            {
                indexList = indexList.GetRange(0, i + 1);
                endIndex = index;
                break;
            }
        }
        opponentList = RateCalculator.RetrieveBlockOpponentListByAbility(board, player, indexList, actionShootMenu.currentAbility, false);
        UpdateBoard(opponentList, indexList);

        actionShootMenu.updateMenu(opponentList);

        // Red marks a shot whose end square holds a barrier.
        Color arrowColor = (IsBlockedOnBarrier) ? ColorPalette.red : ColorPalette.green;

        ActiveArrow.SetColour(arrowColor);
        ActiveArrow.UpdateArrow(startIndex, endIndex);
    }

    protected override void DoAccept() 
	{
		// Accepting needs the path to reach the aimed square, so a shot cut short by a barrier
		// before that square cannot be fired.
		if (isActive && (this.endIndex == currentIndex)) 
		{
			if (onClick != null) 
			{
				// player shoot!!
				onClick(currentIndex);
			}
		}
	}

	protected override void DoCancel() 
	{
		if (onCancel != null) 
		{
			onCancel();
		}
	}

	/// <summary>
	/// The ethereal shot highlights tiles from the target alone, while other shots use the path,
	/// the blockers and both ends. Only the arrow matching the ability's IsCurved stays visible,
	/// the same rule that ActiveArrow uses.
	/// </summary>
	private void UpdateBoard(List<Player> playerList, List<SquareIndex> indexList) 
	{
        // #Ethereal Shot
        if (actionShootMenu.currentAbility.id == "etherealShot")
        {
            this.board.UpdateEtherealShotTileList(currentIndex);
        }
        else
        {
            // Normal shot
            this.board.UpdatePassOrShootTileList(
                indexList,
                playerList,
                startIndex,
                endIndex,
                currentIndex
            );
        }
        this.normalShootArrow.gameObject.SetActive(!actionShootMenu.currentAbility.IsCurved);
        this.curveShootArrow.gameObject.SetActive(actionShootMenu.currentAbility.IsCurved);
    }

    public bool IsBlockedOnBarrier
    {
        get
        {
            return this.board.HasSquareBarrier(endIndex);
        }
    }

    private BaseShootArrow ActiveArrow
    {
        get
        {
            if (actionShootMenu.currentAbility.IsCurved)
            {
                return curveShootArrow;
            }
            else
            {
                return normalShootArrow;
            }
        }
    }



}
