/// <summary>
/// Shared cursor handling for lesson controllers. InitCursor keeps the scene and board, creates a
/// hidden cursor for the team at SquareIndex.zero, and forwards its clicks to HandleOnCursorClick
/// only while the cursor is active. ShowCursor reveals and moves it. End clears highlighted squares
/// and destroys it. Subclasses match clicks against playerId.
/// </summary>
public abstract class TutorialController
{
    protected Tutorial tutorial;
    protected Board board;
    protected Cursor cursor;
    protected string playerId;

    protected void InitCursor(Tutorial tutorial, Board board, Team team)
    {
        this.tutorial = tutorial;
        this.board = board;

        cursor = Singleton<EntityDatabase>.Instance.instantiateCursor();
        cursor.Init(board, team, SquareIndex.zero);
        cursor.gameObject.SetActive(false);
        cursor.onClick += index =>
        {
            if (cursor.gameObject.activeSelf)
            {
                HandleOnCursorClick(index);
            }
        };
    }

    public virtual void End()
    {
        board.ClearActiveIndexList();
        UnityEngine.Object.Destroy(cursor.gameObject);
    }

    public void ShowCursor(SquareIndex index)
    {
        cursor.gameObject.SetActive(true);
        cursor.MoveTo(index);
    }

    protected abstract void HandleOnCursorClick(SquareIndex index);
}
