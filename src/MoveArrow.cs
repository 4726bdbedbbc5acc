/*
 * Draws the path a player will walk as a chain of arrow tiles on the board, lets the cursor edit
 * it, and reports the result to listeners. Init lights the move radius, places a first step and
 * subscribes to the camera cursor. Press, drag and release then go through ShowPath and the
 * private MoveTo, which grow, cut back or rebuild pieceList through addIndex, removeIndex and
 * removeList. Each MoveTo ends in UpdateBoard, which recomputes pass receivers and opponents for
 * the tip, repaints the board tiles and raises onUpdate. A release on the unchanged tip raises
 * onClick with the ordered squares; other releases cancel or switch to a pass.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class MoveArrow : MoveBaseArrow
{
    /// <summary>
    /// Raised by DoAccept with the list from RetrieveIndexList: the first step after the player
    /// comes first and the tip comes last.
    /// </summary>
    public event Action<List<SquareIndex>> onClick;
    /// <summary>
    /// Raised at the end of UpdateBoard, so after every MoveTo, with the same ordered square list
    /// as onClick.
    /// </summary>
    public event Action<List<SquareIndex>> onUpdate;
    public event Action onCancel;
    /// <summary>
    /// Raised when the player has the ball and the cursor is released on a non-active square
    /// holding a player in currentReceiverList; it carries that square.
    /// </summary>
    public event Action<SquareIndex> OnChangeToPass;

    /// <summary>
    /// arrow01 is the tip piece. getArrowPiece uses arrow02 where the path runs straight and
    /// arrow03 where it turns. Each prefab must carry a MoveArrowTile, because SetRotation fetches
    /// that component.
    /// </summary>
    public GameObject arrow01Prefab;
    public GameObject arrow02Prefab;
    public GameObject arrow03Prefab;

    /// <summary>
    /// Element 0 is always the tip at the current end of the path. Elements 1 onward are body tiles
    /// in walking order, starting from the square next to the player; addIndex keeps this order by
    /// dropping a new body tile where the tip was and then advancing the tip.
    /// </summary>
    private List<ArrowPiece> pieceList;
    private SquareIndex playerIndex;

    /// <summary>
    /// Set between a press on an active tile and the end of that press; OnCursorDrag edits the path
    /// only while it is set.
    /// </summary>
    protected bool isTracking;
    private int arrowLayerMask;

    /// <summary>
    /// Set when the current press has already moved the tip, so the release that ends it is not
    /// taken as a tap on the tip and does not accept.
    /// </summary>
    private bool hasMoved;

    #region MONOBEHAVIOUR

    /// <summary>
    /// Order matters here. The active radius must be shown before MoveTo, which rejects squares
    /// outside the active tile list. The lists must exist before UpdateBoard clears and reads them.
    /// The first step comes from RetrieveCorrectIndex, with no path search and no sound.
    /// </summary>
    public void Init(Board board, Player player, int moveRadius)
    {
        InitArrow(board, player);

        playerIndex = player.index;
        isActive = true;
        currentReceiverList = new List<Player>();
        currentOpponentList = new List<Player>();

        arrowLayerMask = 1 << LayerMask.NameToLayer("ArrowLayer");

        pieceList = new List<ArrowPiece>();

        board.ShowActiveTileRadius(playerIndex, moveRadius, false, true, false);
        UpdateBoard();

        MoveTo(RetrieveCorrectIndex(), false, false);

        if (board.gameCamera.IsAuto)
        {
            board.gameCamera.MoveToIndex(playerIndex);
        }

        board.gameCamera.gameCursor.OnCursorDown += OnCursorDown;
        board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
        board.gameCamera.gameCursor.OnCursorDrag += OnCursorDrag;
        board.gameCamera.gameCursor.OnCursorDragUp += OnCursorDragUp;
    }

    /// <summary>
    /// Detaches the four cursor handlers attached in Init, so a destroyed arrow stops receiving
    /// cursor input.
    /// </summary>
    private void OnDestroy()
    {
        board.gameCamera.gameCursor.OnCursorDown -= OnCursorDown;
        board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
        board.gameCamera.gameCursor.OnCursorDrag -= OnCursorDrag;
        board.gameCamera.gameCursor.OnCursorDragUp -= OnCursorDragUp;
    }

    #endregion
    /// <summary>
    /// A press on an active tile starts tracking and locks the camera while the path is edited. If
    /// the press lands on a tile other than the tip, the path is first rebuilt to that tile with
    /// ShowPath and the press is marked as having moved.
    /// </summary>
    private void OnCursorDown(Vector3 mousePosition)
    {
        if (!isActive)
        {
            return;
        }

        SquareIndex index;
        if (board.doRaycast(out index))
        {
            bool isDown = board.isIndexInActiveTileList(index);
            if (isDown)
            {
                if (currentIndex != index)
                {
                    ShowPath(index);
                    hasMoved = true;
                }
                board.gameCamera.SetLocked(true);
                isTracking = true;
            }
        }
    }

    /// <summary>
    /// Resolves a release. On an active tile it accepts only when that tile is the tip and the
    /// press did not move it; a release on any other active tile does nothing. Off the active
    /// tiles, a ball carrier releasing on a pass receiver switches to a pass, and every other
    /// release cancels. After an active release, the tracking flag, camera lock and hasMoved are
    /// reset.
    /// </summary>
    private void OnCursorUp(Vector3 mousePosition)
    {
        if (!isActive)
        {
            return;
        }

        SquareIndex index;
        if (board.doRaycast(out index))
        {
            bool isDown = board.isIndexInActiveTileList(index);
            if (isDown)
            {
                if (currentIndex == index && !hasMoved)
                {
                    DoAccept();
                }
            }
            else if (player.hasTheBall)
            {
                Player p = board.RetrievePlayerOnSquare(index);
                if (p != null && currentReceiverList.Contains(p))
                {
                    if (OnChangeToPass != null)
                    {
                        OnChangeToPass(index);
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
        else
        {
            Cancel();
        }

        board.gameCamera.SetLocked(false);
        isTracking = false;
        hasMoved = false;
    }

    /// <summary>
    /// End of a drag: it only resets the press state. Unlike OnCursorUp it neither accepts nor
    /// cancels, and it does not check isActive.
    /// </summary>
    private void OnCursorDragUp(Vector3 mousePosition)
    {
        board.gameCamera.SetLocked(false);
        isTracking = false;
        hasMoved = false;
    }

    /// <summary>
    /// Edits the path while tracking. If the pointer is adjacent to the tip, MoveTo extends, cuts
    /// back or reroutes the path by one step. If the pointer jumped further away, ShowPath builds a
    /// fresh path to it. A pointer on the tip or on the player's square is ignored.
    /// </summary>
    private void OnCursorDrag(Vector3 mousePosition)
    {
        if (!isActive)
        {
            return;
        }

        SquareIndex index;
        if (isTracking && board.doRaycast(out index))
        {
            bool isDown = board.isIndexInActiveTileList(index);
            if (isDown)
            {
                SquareIndex lastArrowIndex = pieceList[0].index;

                bool pointerNotOnLastArrowIndex = !index.Equals(lastArrowIndex);
                bool pointerNotOnPlayerIndex = !index.Equals(playerIndex);
                bool indexIsAdjacent = board.IsIndexAdjacent(index, lastArrowIndex, false, false);

                if (pointerNotOnLastArrowIndex && pointerNotOnPlayerIndex)
                {
                    if (indexIsAdjacent) 
                    {
                        hasMoved = true;
                        MoveTo(index, true, true);
                    }
                    else 
                    {
                        ShowPath(index);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the whole arrow with the route PathFinder finds from the player to index, through
    /// the squares within the player's MoveNumSquares radius. Each square goes to MoveTo in order
    /// with the path search off: the first square builds the tip and each later one extends it, so
    /// ShowPath is not re-entered. An empty route leaves the arrow alone and plays no sound.
    /// </summary>
    private void ShowPath(SquareIndex index)
    {
        List<SquareIndex> result = PathFinder.FindPath(playerIndex, index, board, board.RetrieveIndexListInRadius(player.index, player.MoveNumSquares, false, true));

        if (result.Count > 0)
        {
            removeList();

            for (int i = 0; i < result.Count; i++)
            {
                MoveTo(result[i], false, false);
            }
            Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
        }
    }

    //figure what is the next correct index
    //to the right, bottom, top, left
    //if there is't any, return the same index
    private SquareIndex RetrieveCorrectIndex()
    {
        // Forward is +x, or -x when the player is flipped; the same flip applies to the
        // opposite-side fallback at the end.
        SquareIndex index = new SquareIndex(player.IsFlipped ? player.index.x - 1 : player.index.x + 1, player.index.y);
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
            index = new SquareIndex(player.IsFlipped ? player.index.x + 1 : player.index.x - 1, player.index.y);
        }
        if (!isIndexCorrect(index))
        {
            index = player.index;
        }

        return index;
    }

    /// <summary>
    /// A neighbour qualifies when it is inside the board, valid, free of players and has no
    /// barrier; the active tile check is left to MoveTo.
    /// </summary>
    private bool isIndexCorrect(SquareIndex index)
    {
        bool isOnBounds = board.IsOnBounds(index);
        bool isIndexValid = board.IsValidIndex(index);
        bool isPlayerOnSquare = board.IsPlayerOnSquare(index);
        bool isSquareBarrier = board.HasSquareBarrier(index);

        return (isOnBounds && isIndexValid && !isPlayerOnSquare && !isSquareBarrier);
    }

    /// <summary>
    /// Advances the tip to index. A new body tile, shaped from the square before the tip and the
    /// new square, is placed on the tip's old square and appended; then the tip moves. Example:
    /// player at (2,2), body [(3,2)], tip (4,2), index (4,3): a corner lands at (4,2) and the list
    /// becomes tip (4,3), (3,2), (4,2).
    /// </summary>
    private void addIndex(SquareIndex index)
    {
        ArrowPiece lastArrowPiece = pieceList[0];
        SquareIndex prevIndex = pieceList.Count != 1 ? pieceList[pieceList.Count - 1].index : playerIndex;

        GameObject arrow = getArrowPiece(prevIndex, index);
        arrow.name = pieceList.Count.ToString();

        arrow.transform.parent = transform;
        arrow.transform.localPosition = board.IndexToWorld(lastArrowPiece.index);

        ArrowPiece arrowPiece = new ArrowPiece(lastArrowPiece.index, arrow);
        pieceList.Add(arrowPiece);

        lastArrowPiece.index = index;
        lastArrowPiece.gameObject.transform.localPosition = board.IndexToWorld(index);
    }

    /// <summary>
    /// Cuts the path back when the pointer returns onto body tile listIndex. That tile and all
    /// later ones are destroyed and removed, and the tip takes its square. The tip is then turned
    /// away from the new last body tile, or from the player if no body tiles remain. Example: tip
    /// (4,3), body (3,2),(4,2); returning to (3,2) leaves only the tip at (3,2), facing right from
    /// the player at (2,2).
    /// </summary>
    private void removeIndex(int listIndex, SquareIndex index)
    {
        for (int i = listIndex; i < pieceList.Count; i++)
        {
            Destroy(pieceList[i].gameObject);
        }

        for (int i = listIndex; i < pieceList.Count; i++)
        {
            pieceList.RemoveRange(listIndex, pieceList.Count - listIndex);
        }

        ArrowPiece lastArrowPiece = pieceList[0];
        lastArrowPiece.index = index;
        lastArrowPiece.gameObject.transform.position = board.IndexToWorld(lastArrowPiece.index);
        SquareIndex prevIndex = pieceList.Count != 1 ? pieceList[pieceList.Count - 1].index : playerIndex;

        SetRotation(lastArrowPiece.gameObject.transform, calculateRotation(lastArrowPiece.index, prevIndex));
    }

    /// <summary>
    /// Direction of the step from prevIndex to index. A step that keeps x is up or down by y; any
    /// other step is right or left by x alone. So a diagonal step reads as horizontal, and two
    /// equal squares read as down.
    /// </summary>
    private int calculateRotation(SquareIndex index, SquareIndex prevIndex)
    {
        if (index.x == prevIndex.x)
        {
            if (index.y > prevIndex.y)
            {
                return ArrowRotation.up;
            }
            else
            {
                return ArrowRotation.down;
            }
        }
        else
        {
            if (index.x > prevIndex.x)
            {
                return ArrowRotation.right;
            }
            else
            {
                return ArrowRotation.left;
            }
        }
    }

    /// <summary>
    /// Destroys every piece, the tip included; the next qualifying MoveTo then starts a new tip.
    /// </summary>
    private void removeList()
    {
        for(int i = 0; i < pieceList.Count; i++)
        {
            Destroy(pieceList[i].gameObject);
        }

        pieceList.Clear();
    }

    /// <summary>
    /// Builds the body tile for the tip's current square from the square before it (prevIndex) and
    /// the one after it (nextIndex), and turns the tip toward nextIndex. When the tip and nextIndex
    /// share x the move is vertical: a prevIndex off to one side gives a corner, and one in line
    /// gives a straight piece. Horizontal moves mirror this on y. Example: prev (3,2), tip (4,2),
    /// next (4,3) gives a corner rotated left and a tip rotated up. Only single-axis moves are
    /// handled, which is why MoveTo splits two-axis steps.
    /// </summary>
    private GameObject getArrowPiece(SquareIndex prevIndex, SquareIndex nextIndex)
    {
        ArrowPiece currentArrowPiece = pieceList[0];
        GameObject retObj;

        if (currentArrowPiece.index.x == nextIndex.x)
        {
            if (prevIndex.x < nextIndex.x)
            {
                retObj = Instantiate(arrow03Prefab);
                if (prevIndex.y > nextIndex.y)
                {
                    SetRotation(retObj.transform, ArrowRotation.down);
                }
                else
                {
                    SetRotation(retObj.transform, ArrowRotation.left);
                }
            }
            else if (prevIndex.x > nextIndex.x)
            {
                retObj = Instantiate(arrow03Prefab);
                if (prevIndex.y > nextIndex.y)
                {
                    SetRotation(retObj.transform, ArrowRotation.right);
                }
                else
                {
                    SetRotation(retObj.transform, ArrowRotation.up);
                }
            }
            else
            {
                retObj = Instantiate(arrow02Prefab);
                SetRotation(retObj.transform, ArrowRotation.up);
            }

            if (currentArrowPiece.index.y < nextIndex.y)
            {
                SetRotation(currentArrowPiece.gameObject.transform, ArrowRotation.up);
            }
            else
            {
                SetRotation(currentArrowPiece.gameObject.transform, ArrowRotation.down);
            }
        }
        else if (currentArrowPiece.index.y == nextIndex.y)
        {
            if (prevIndex.y < nextIndex.y)
            {
                retObj = Instantiate(arrow03Prefab);
                if (prevIndex.x > nextIndex.x)
                {
                    SetRotation(retObj.transform, ArrowRotation.down);
                }
                else
                {
                    SetRotation(retObj.transform, ArrowRotation.right);
                }
            }
            else if (prevIndex.y > nextIndex.y)
            {
                retObj = Instantiate(arrow03Prefab);
                if (prevIndex.x > nextIndex.x)
                {
                    SetRotation(retObj.transform, ArrowRotation.left);
                }
                else
                {
                    SetRotation(retObj.transform, ArrowRotation.up);
                }
            }
            else
            {
                retObj = Instantiate(arrow02Prefab);
                SetRotation(retObj.transform, ArrowRotation.right);
            }

            if (currentArrowPiece.index.x < nextIndex.x)
            {
                SetRotation(currentArrowPiece.gameObject.transform, ArrowRotation.right);
            }
            else
            {
                SetRotation(currentArrowPiece.gameObject.transform, ArrowRotation.left);
            }
        }
        else
        {
            retObj = null;
        }

        return retObj;
    }

    /// <summary>
    /// The angle is in degrees, applied by MoveArrowTile about the world up axis.
    /// </summary>
    private void SetRotation(Transform transform, int rotation)
    {
        transform.GetComponent<MoveArrowTile>().rotate(rotation);
    }

    /// <summary>
    /// Position in pieceList of the piece on index: 0 means the tip, and -1 means the path does not
    /// cover that square.
    /// </summary>
    private int CalculateListIndex(SquareIndex index)
    {
        for(int i = 0; i < pieceList.Count; i++)
        {
            if (pieceList[i].index.Equals(index))
            {
                return i;
            }
        }

        return -1;
    }

    #region ABSTRACT IMPLEMENTATION

    /// <summary>
    /// Accepts only when the tip is off the player's square; listeners receive the squares in
    /// walking order.
    /// </summary>
    protected override void DoAccept()
    {
        if (currentIndex != player.index)
        {
            if (onClick != null)
            {
                onClick(RetrieveIndexList());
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
    /// Base-class entry point. A move made through it allows the shorter-path search and plays the
    /// cursor sound.
    /// </summary>
    protected override void MoveTo(SquareIndex index)
    {
        MoveTo(index, true, true);
    }

    /// <summary>
    /// Makes one step of the path editor. A square qualifies when it is active, valid and
    /// unoccupied. Into an empty list it becomes the tip; onto a body tile it cuts the path back
    /// there. Otherwise it extends the path by one step, or two for a diagonal, or rebuilds through
    /// ShowPath when a search is allowed and finds a shorter route. Every call then flips the
    /// player toward the tip and refreshes the board.
    /// </summary>
    private void MoveTo(SquareIndex index, bool lookForOptimalPath, bool playSFX)
    {
        bool isIndexOverActiveTileList = board.isIndexInActiveTileList(index);
        bool isValidIndex = board.IsValidIndex(index);
        bool isPlayerOnSquare = board.RetrievePlayerOnSquare(index) != null;

        if (isIndexOverActiveTileList && isValidIndex && !isPlayerOnSquare)
        {
            if (pieceList.Count == 0)
            {
                currentIndex = index;
                GameObject arrow = Instantiate(arrow01Prefab);

                arrow.transform.parent = transform;
                arrow.transform.localPosition = board.IndexToWorld(currentIndex);

                SetRotation(arrow.transform, calculateRotation(index, playerIndex));

                ArrowPiece piece = new ArrowPiece(currentIndex, arrow);
                pieceList.Add(piece);

            }
            else
            {
                // Moving onto the tip itself changes nothing except the refresh below.
                if (!index.Equals(pieceList[0].index))
                {
                    int listIndex = CalculateListIndex(index);
                    // A result of 0 cannot occur here because the tip was excluded above, so any
                    // hit is a body tile.
                    if (listIndex > 0)
                    {
                        removeIndex(listIndex, index);
                    }
                    else
                    {
                        bool goToOptimalPathOnFindPath = false;
                        // True when both coordinates differ from the tip. Example: tip (4,2) to
                        // (5,3) bends the path through (5,2) as two straight steps.
                        bool goFakeCurve = currentIndex.x != index.x && currentIndex.y != index.y;

                        if (lookForOptimalPath)
                        {
                            //if player has The Ball and we have an adversary on the path, advoid to find a optimal path
                            //if we don't have ball we advoid to do an optimal path (the final path is a mess)
                            if (!player.hasTheBall || currentOpponentList.Count == 0)
                            {
                                List<SquareIndex> path = PathFinder.FindPath(playerIndex, index, board, board.RetrieveIndexListInRadius(player.index, player.MoveNumSquares, false, true));
                                // pieceList.Count is the tip plus the body tiles drawn before this
                                // step; a route shorter than that replaces the drawn path.
                                goToOptimalPathOnFindPath = path.Count < pieceList.Count;
                            }
                        }

                        if (goToOptimalPathOnFindPath)
                        {
                            ShowPath(index);
                        }
                        else if (goFakeCurve)
                        {
                            addIndex(new SquareIndex(index.x, currentIndex.y));
                            addIndex(index);
                        }
                        else
                        {
                            addIndex(index);
                        }
                    }

                    currentIndex = index;
                }
            }
        }
        else if (index.Equals(playerIndex))
        {
            currentIndex = index;
            removeList();
        }

        // The player faces left exactly when the tip lies left of the player.
        player.Flip(currentIndex.x < playerIndex.x);
        UpdateBoard();

        if (playSFX)
        {
            Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
        }
    }

    /// <summary>
    /// Recomputes, for the tip square, whom this player could pass to and which opponents bear on
    /// the move. It then hands the tip, the path and both lists to the board and raises onUpdate. A
    /// ball carrier gets receivers from the tip and opponents along the path. If the opponents hold
    /// the ball and this player can tackle, the only entry is the carrier, and only when a tackle
    /// from the tip reaches it. In every other case both lists stay empty.
    /// </summary>
    private void UpdateBoard()
    {
        currentReceiverList.Clear();
        currentOpponentList.Clear();
        // Squares in pieceList order: the tip first, then the body tiles from the player outward.
        List<SquareIndex> indexList = pieceList.Select(piece => piece.index).ToList();

        if (player.team.hasTheBall)
        {
            //player hasTheBall
            if (player.hasTheBall)
            {
                currentReceiverList = board.retrieveCanPassToPlayerList(player, currentIndex);
                currentOpponentList = board.RetrieveOpponentListOnMove(indexList, player);
            }
        }
        //Player can Tackle
        else if (player.team.opponentTeam.hasTheBall && player.CanTackle)
        {
            AbilityData data = AbilityDatabase.RetrieveAbilityData("tackle");
            Player opponent = player.team.opponentTeam.playerWithTheBall;
            if (opponent != null && board.CanTackleOrDribbleToIndex(player, currentIndex, opponent.index, data, true))
            {
                currentOpponentList.Add(opponent);
            }
        }
        board.updateMoveTileList(currentIndex, indexList, currentOpponentList, currentReceiverList);

        if (onUpdate != null)
        {
            onUpdate(RetrieveIndexList());
        }
    }

    //return the rotation of the head of the arrow
    //it will depend on the startIndex and Index
    private int CalculateHeadRotation(SquareIndex startIndex, SquareIndex index)
    {
        if (startIndex.x < index.x)
        {
            return ArrowRotation.right;
        }
        else if (startIndex.x > index.x)
        {
            return ArrowRotation.left;
        }
        else if (startIndex.y < index.y)
        {
            return ArrowRotation.up;
        }
        else
        {
            return ArrowRotation.down;
        }
    }

    /// <summary>
    /// Converts pieceList to walking order: body tiles 1 onward from the player outward, then the
    /// tip, leaving out the player's own square. Example: tip (4,3) with body (3,2),(4,2) gives
    /// (3,2),(4,2),(4,3). An empty list gives an empty result.
    /// </summary>
    private List<SquareIndex> RetrieveIndexList()
    {
        List<SquareIndex> result = new List<SquareIndex>();
        for (int i = 1; i < pieceList.Count; i++)
        {
            if (!pieceList[i].index.Equals(playerIndex))
            {
                result.Add(pieceList[i].index);
            }
        }

        if (pieceList.Count > 0 && !pieceList[0].index.Equals(playerIndex))
        {
            result.Add(pieceList[0].index);
        }

        return result;
    }

    #endregion
}

/// <summary>
/// Pairs a board square with the tile object drawn on it. The tip's index is changed in place, so
/// one instance follows the tip for as long as it exists.
/// </summary>
public class ArrowPiece
{
    public SquareIndex index;
    public GameObject gameObject;

    public enum Type
    {
        ARROW_01,
        ARROW_02,
        ARROW_03
    }

    public ArrowPiece(SquareIndex index, GameObject gameObject)
    {
        this.index = index;
        this.gameObject = gameObject;
    }
}

/// <summary>
/// Headings in degrees for MoveArrowTile.rotate; up has no initializer and so is 0.
/// </summary>
public class ArrowRotation
{
    public static int right = 90;
    public static int down = 180;
    public static int left = 270;
    public static int up;
}
