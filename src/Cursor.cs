/*
 * Moves a board cursor by mouse or gamepad and shows whether the square under it holds one of the
 * current team's players. Mouse releases that are not over the GUI raycast to a square, move there
 * and fire onClick. The gamepad moves one square per frame, jumps between team players with LT and
 * RT, and fires onClick on Button1. MoveTo keeps the index inside the board, updates the inner
 * sprite and nudges an automatic camera when the square reaches the screen edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cursor : MonoBehaviour {
  /// <summary>
  /// Invoked with the clicked index on a mouse click and with the current index on Button1.
  /// </summary>
  public System.Action<SquareIndex> onClick;
  public Sprite tickSprite;
  public Sprite crossSprite;
  public Sprite emptySprite;
  public SpriteRenderer insideSpriteRenderer;

  Transform cachedTransform;
  Board board;
  Team currentTeam;

  public SquareIndex index { get; private set; }

  public void Init(
    Board board,
    Team team,
    SquareIndex startIndex
  ) {
    this.board = board;
    this.currentTeam = team;
    cachedTransform = transform;
    // Must be matched by the unsubscribe in OnDestroy.
    board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;

    index = startIndex;

    insideSpriteRenderer.sprite = emptySprite;
    cachedTransform.position = board.IndexToWorld(startIndex);
  }

  void Update() {
    if (GUIManager.Instance.IsCurrentInputModeGamePad) {
      UpdateController();
    }
  }

  void OnDestroy() {
    board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
  }

  void OnCursorUp(Vector3 mousePosition) {
    // Releases over the GUI are ignored, so menu clicks do not pick squares.
    if (GUIManager.Instance.IsMouseOnGUI()) {
      return;
    }

    SquareIndex newIndex;
    if (board.doRaycast(out newIndex)) {
      MoveTo(newIndex);
      if (onClick != null) {
        // onClick receives the raycast index whether or not MoveTo accepted it.
        onClick(newIndex);
      }
    }
  }

  void UpdateController() {
    if (currentTeam.teamController.inputController.GetIsRight()) {
      MoveTo(new SquareIndex(index.x + 1, index.y));
    }
    else if (currentTeam.teamController.inputController.GetIsLeft()) {
      MoveTo(new SquareIndex(index.x - 1, index.y));
    }
    else if (currentTeam.teamController.inputController.GetIsUp()) {
      MoveTo(new SquareIndex(index.x, index.y + 1));
    }
    else if (currentTeam.teamController.inputController.GetIsDown()) {
      MoveTo(new SquareIndex(index.x, index.y - 1));
    }

    // LT steps to the previous team player and RT to the next.
    if (currentTeam.teamController.inputController.GetButtonDown(InputController.ButtonName.LT)) {
      SelectNextPlayer(-1);
    }
    else if (currentTeam.teamController.inputController.GetButtonDown(InputController.ButtonName.RT)) {
      SelectNextPlayer(1);
    }

    if (currentTeam.teamController.inputController.GetButtonDown(InputController.ButtonName.Button1)) {
      if (onClick != null) {
        onClick(index);
      }
    }
  }

  public void MoveTo(SquareIndex moveToIndex) {
    // Valid x is 0 to sizex - 1; with sizex 10, x=10 is rejected and the cursor stays put.
    var isAValidIndex =
      moveToIndex.x >= 0 && moveToIndex.y >= 0 &&
      moveToIndex.x < board.boardConfig.sizex && moveToIndex.y < board.boardConfig.sizey;

    if (isAValidIndex) {
      index = moveToIndex;
      cachedTransform.position = board.IndexToWorld(index);

      if (board.IsPlayerOnSquare(moveToIndex)) {
        Player player = board.RetrievePlayerOnSquare(moveToIndex);
        // Own player gets a green tick, an opponent a red cross, and an empty square the empty
        // sprite in green.
        if (player.team == currentTeam) {
          insideSpriteRenderer.sprite = tickSprite;
          insideSpriteRenderer.color = ColorPalette.green;
        }
        else {
          insideSpriteRenderer.sprite = crossSprite;
          insideSpriteRenderer.color = ColorPalette.red;
        }
      }
      else {
        insideSpriteRenderer.sprite = emptySprite;
        insideSpriteRenderer.color = ColorPalette.green;
      }

      UpdateCamera();
    }
  }

  void SelectNextPlayer(int direction) {
    var player = board.RetrievePlayerOnSquare(index);
    // Standing on an own player steps through FieldPlayerList, with the step bounded by 0 and
    // Count - 1.
    if (player != null && player.team == currentTeam) {
      var playerIndex = currentTeam.FieldPlayerList.IndexOf(player);
      int nextPlayerIndex = Norvatec.Util.Functions.WrappedIncrease(playerIndex, direction, 0, currentTeam.FieldPlayerList.Count - 1);
      var nextPlayer = currentTeam.FieldPlayerList[nextPlayerIndex];
      MoveTo(nextPlayer.index);
    }
    else {
      // Otherwise the cursor jumps to the team's field player closest to the cursor.
      var nextPlayer = board.RetrieveClosestPlayerToIndex(
        currentTeam.FieldPlayerList,
        index
      );
      MoveTo(nextPlayer.index);
    }
  }

  void UpdateCamera() {
    // Skipped while the camera is already moving, so edge nudges do not stack. The direction is
    // normalised and scaled to length 5.
    if (board.gameCamera.IsAuto && !board.gameCamera.inMove) {
      var mousePositionDelta = board.IsIndexOnScreenEdge(index);
      if (mousePositionDelta != Vector3.zero) {
        board.gameCamera.MoveDelta(
          mousePositionDelta.normalized * 1.0f * 5.0f,
          2.0f
        );
      }
    }
  }
}
