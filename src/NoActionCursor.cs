/*
 * A cursor that offers no choice. Every cursor release, wherever it lands and without checking
 * isActive, becomes a cancel that raises OnCancel. MoveTo and DoAccept do nothing, and the release
 * handler is detached on destroy.
 */
using System;
using UnityEngine;

public class NoActionCursor : BaseArrow 
{
    public event Action OnCancel;

    public void Init(Board board, Player player)
    {
        InitArrow(board, player);

        isActive = true;

        board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
    }

    private void OnCursorUp(Vector3 mousePosition)
    {
        DoCancel();
    }

    private void OnDestroy()
    {
        board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
    }

    protected override void MoveTo(SquareIndex moveToIndex) { }

    protected override void DoAccept() { }

    protected override void DoCancel()
    {
        if (OnCancel != null)
        {
            OnCancel();
        }
    }
}
