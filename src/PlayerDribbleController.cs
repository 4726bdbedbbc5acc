/// <summary>
/// Plays one dribble attempt: the dribbler turns to face the target square, is moved there by a
/// coroutine, and the body and ball animations play. When the move finishes, OnDribbleEnd is raised
/// with the isAuto flag stored by the last Dribble call.
/// </summary>
public class PlayerDribbleController {
    public event System.Action<bool> OnDribbleEnd;

    private Board board;

    private Player tackler;
    private Player dribbler;

    private bool isAuto;
    private SquareIndex dribbleIndex;
    private TackleResult tackleResult;

    public PlayerDribbleController(Board board, Player dribbler) {
        this.board = board;
        this.dribbler = dribbler;
    }

    public void Dribble(SquareIndex dribbleIndex, AbilityData dribbleAbility, bool isAuto, TackleResult tackleResult) {
        this.isAuto = isAuto;

        // A successful tackle means the dribble failed, so the dribbler is stunned but still moves
        // to dribbleIndex.
        if (tackleResult.IsSuccess) {
            dribbler.SetStunned();
        }
        // Faces left when the target column is lower than the current one.
        dribbler.Flip(dribbleIndex.x < dribbler.index.x);
        Singleton<CustomMonoBehaviour>.Instance.StartCoroutine(dribbler.UpdateMoveToIndex(dribbleIndex, dribbler.tackleAndDribbleSpeed, HandleOnDribbleEnd));

        // The animator takes the dribble's own outcome, which is the inverse of the tackle's.
        dribbler.playerAnimator.Dribble(dribbleAbility, !tackleResult.IsSuccess, tackleResult.IsFoul);
        board.ball.dribble();
    }
    
    private void HandleOnDribbleEnd() {
        if (OnDribbleEnd != null) {
            OnDribbleEnd(isAuto);
        }
    }
}
