/*
 * Picks the square for a barrier with the same arrow flow as the ability cursor. The reachable
 * area is a rectangle of GameConfig.BarrierRange on each axis around the caster, and the board's
 * barrier check decides whether Accept goes through. MoveTo limits the arrow to highlighted tiles
 * or the caster's square, turns the caster and reports the player on the target through OnChange.
 * A click on the board outside the highlight cancels with a sound. A click that misses the board
 * calls DoCancel directly and plays no sound.
 */
using System;
using UnityEngine;

public class BarrierCursor : BaseArrow {
  public event Action<Player> OnChange;
  public event Action OnCancel;

  SquareIndex startIndex;
  ActionAbilitiesMenu abilitiesMenu;

  public void init(
    Board board,
    Player player,
    ActionAbilitiesMenu abilitiesMenu
  ) {
    InitArrow(board, player);
    startIndex = player.index;
    this.abilitiesMenu = abilitiesMenu;

    isActive = true;
    cursor3D.SetTileVisible(false);

    // MoveTo is only valid after the highlight exists, except on the caster's square, which is
    // always allowed; that square is where it starts.
    UpdateBoard();
    MoveTo(player.index);

    if (board.gameCamera.IsAuto) {
      board.gameCamera.MoveToIndex(startIndex);
    }

    // Paired with the unsubscribe in OnDestroy.
    board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
  }

  void OnCursorUp(Vector3 mousePosition) {
    if (!isActive) {
      return;
    }
    SquareIndex tempIndex;
    if (board.doRaycast(out tempIndex)) {
      if (board.isIndexInActiveTileList(tempIndex)) {
        // A repeated click on the selected tile confirms; a click on another active tile just
        // moves.
        if (currentIndex == tempIndex) {
          DoAccept();
        } 
        else {
          MoveTo(tempIndex);
        }
      }
      else {
        Cancel();
      }
    }
    else {
      // Unlike the branch above, this skips Cancel, so no cancel sound plays.
      DoCancel();
    }
  }

  void OnDestroy() {
    board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
  }

  protected override void DoAccept() {
    // Only the target index is checked here, not the caster; a refused square leaves everything in
    // place.
    if (board.CanCastBarrierAbilityOnIndex(currentIndex)) {
      board.ClearActiveIndexList();
      abilitiesMenu.Accept();
      Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
    }
  }

  protected override void DoCancel() {
    board.ClearActiveIndexList();
    abilitiesMenu.Cancel();
  }

  void UpdateCurrentIndex(SquareIndex index) {
    currentIndex = index;
  }

  void UpdateBoard() {
    board.ClearActiveIndexList();
    // The rectangle is centred on the caster's square, not on the moving target, then the board
    // refines it for the current target.
    board.ShowActiveRectangle(player.index, GameConfig.BarrierRange, GameConfig.BarrierRange);
    board.UpdateBarrierTileList(player, currentIndex);
  }

  protected override void MoveTo(SquareIndex moveToIndex) {
    // The caster's own square is always a legal stop.
    var CanMove = board.isIndexInActiveTileList(moveToIndex) || 
      moveToIndex == player.index;

    if (CanMove) {
      // hide glow from previous index player
      var prevPlayer = board.RetrievePlayerOnSquare(currentIndex);
      if (prevPlayer != null) {
        prevPlayer.glowAnimator.Hide();
      }

      UpdateCurrentIndex(moveToIndex);
      UpdateBoard();

      // move BaseArrow position
      this.transform.position = board.IndexToWorld(currentIndex);

      // flip player
      player.Flip(moveToIndex.x < player.index.x);

      // notify new player selected
      var nextPlayer = board.RetrievePlayerOnSquare(moveToIndex);
      if (OnChange != null) {
        OnChange(nextPlayer);
      }

      // Silent when landing on the caster, including the initial placement.
      if (moveToIndex != player.index) {
        Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
      }
    }
  }
}
