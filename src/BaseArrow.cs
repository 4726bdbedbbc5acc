/*
 * Base for board arrows that step one square at a time. A subclass calls InitArrow to store the
 * board, the player and that player's input controller, and to spawn a separate 3D selector.
 * Update reads gamepad directions and buttons only while isActive is true and the input mode is
 * gamepad. It turns them into the subclass's MoveTo, DoAccept and DoCancel.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseArrow : MonoBehaviour {
  protected const float rayDistance = 50f;

  protected Cursor3D cursor3D;
  protected InputController inputController;
  protected bool isActive;
  protected Board board;
  protected Player player;
  
  public SquareIndex currentIndex { get; protected set; }

  protected abstract void MoveTo(SquareIndex index);
  protected abstract void DoAccept();
  protected abstract void DoCancel();

  protected void InitArrow(
    Board board,
    Player player
  ) {
    this.board = board;
    this.player = player;
    this.inputController = player.team.teamController.inputController;

    // instantiate 3D selector on current player
    GameObject selector3dPrefab = Singleton<EntityDatabase>.Instance.cursor3DPrefab;
    // The selector is a separate object that RemoveArrow destroys together with this one.
    cursor3D = Instantiate(selector3dPrefab).GetComponent<Cursor3D>();
    cursor3D.transform.position = board.IndexToWorld(player.index);
  }

	void Update () {
    if (!isActive) {
      return;
    }

    // Other input modes do nothing here; the subclasses handle mouse clicks through their own
    // cursor events.
    if (inputController.inputMode == InputMode.Gamepad) {
      UpdateController();
    }
	}

  public void RemoveArrow() {
    Destroy(cursor3D.gameObject);
    Destroy(gameObject);
  }

  void UpdateController() {
    // Only one direction applies per frame, and right wins over left, which wins over up and down.
    if (inputController.GetIsRight()) {
      MoveTo(new SquareIndex(currentIndex.x + 1, currentIndex.y));
    }
    else if (inputController.GetIsLeft()) {
      MoveTo(new SquareIndex(currentIndex.x - 1, currentIndex.y));
    }
    else if (inputController.GetIsUp()) {
      MoveTo(new SquareIndex(currentIndex.x, currentIndex.y + 1));
    }
    else if (inputController.GetIsDown()) {
      MoveTo(new SquareIndex(currentIndex.x, currentIndex.y - 1));
    }

    // Buttons are read after movement, so a move and an accept in the same frame confirm the new
    // square.
    if (inputController.GetButtonDown(InputController.ButtonName.Button1)) {
      Accept();
    }
    else if (inputController.GetButtonDown(InputController.ButtonName.Button2)) {
      Cancel();
    }
  }

  void Accept() {
    DoAccept();
  }

  protected void Cancel() {
    DoCancel();
    // Cancel adds the cancel sound on top of DoCancel; accept sounds are left to the subclasses.
    Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorCancel);
  }

  public void SetArrowActive(bool isActive) {
    this.isActive = isActive;
  }
}
