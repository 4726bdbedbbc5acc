/*
 * Aims a pass from the player's square as a single arched arrow from the start square to a chosen
 * target, keeping the board tiles and the pass action menu in step. Init picks a first target,
 * shows the pass radius and draws everything. After that, each cursor release either retargets
 * through MoveTo, accepts by raising onClick with the target square, or cancels through onCancel.
 * Every retarget turns the arrow, rebuilds its arc with create, recomputes the squares on the line
 * and the opponents along it, and updates the board and the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PassArrow : BaseArrow
{
    public Action<SquareIndex> onClick;
    public Action onCancel;
    public GameObject arrowPart01;
    public GameObject arrowPart02;

    private SquareIndex startIndex;

    private ActionPassMenu actionPassMenu;
    private GameObject arrow;

    #region MONOBEHAVIOUR

    /// <summary>
    /// startIndex must be set and this object placed on the start square before create runs,
    /// because the arc is built outward from this object's origin toward currentIndex.
    /// </summary>
    public void Init(Board board, Player player, ActionPassMenu actionPassMenu)
    {
        InitArrow(board, player);

        this.board = board;

        startIndex = player.index;
        this.actionPassMenu = actionPassMenu;
        isActive = true;

        currentIndex = RetrieveValidIndex();
        transform.position = board.IndexToWorld(startIndex);
        board.ShowActiveTileRadius(startIndex, player.PassNumSquares, true, false, false);

        List<SquareIndex> squareList = board.RetrieveSquareListInLine(startIndex, currentIndex);
        List<Player> opponentList = board.RetrieveOpponentListOnPass(squareList, player, actionPassMenu.currentAbility, false);

        rotateArrow();
        player.Flip(currentIndex.x < startIndex.x);
        create(startIndex, currentIndex);
        updateBoard(opponentList, squareList);
        openActionMenu();

        if (board.gameCamera.IsAuto)
        {
            board.gameCamera.MoveToIndex(startIndex);
        }

        board.gameCamera.gameCursor.OnCursorUp += OnCursorUp;
    }

    /// <summary>
    /// Lets outside code retarget the pass exactly as a release on an active tile would.
    /// </summary>
    public void SetIndex(SquareIndex index)
    {
        MoveTo(index);
    }

    private void OnDestroy()
    {
        board.gameCamera.gameCursor.OnCursorUp -= OnCursorUp;
    }
    #endregion

    /// <summary>
    /// A release on the start square cancels, on the current target accepts, on another active tile
    /// retargets, and outside the active tiles cancels. Choosing a pass therefore takes a release
    /// on the target and then a second release on that same target.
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
            if (board.isIndexInActiveTileList(index))
            {
                if (startIndex == index)
                {
                    DoCancel();
                }
                else if (currentIndex == index)
                {
                    DoAccept();
                }
                else
                {
                    MoveTo(index);
                }
            }
            else
            {
                DoCancel();
            }
        }
        else
        {
            DoCancel();
        }
    }

    /// <summary>
    /// Finds the first pass target. Nearby squares from the board (argument 2) are sorted by
    /// SquareIndexComparer and reversed unless the player is flipped; the first square that
    /// IsPassToIndexValid accepts wins. If none qualifies, it logs an error and returns the
    /// player's square, which DoAccept refuses.
    /// </summary>
    private SquareIndex RetrieveValidIndex()
    {
        List<SquareIndex> squareList = board.RetrieveAdjacentIndexList(player.index, 2, false, false);
        SquareIndexComparer comparer = new SquareIndexComparer();
        squareList.Sort(comparer);

        if (!player.IsFlipped)
        {
            squareList.Reverse();
        }

        for (int i = 0; i < squareList.Count; i++)
        {
            if (board.IsPassToIndexValid(squareList[i]))
            {
                return squareList[i];
            }
        }

        Debug.LogError("Pass Arrow couldn't find a valid index");
        return player.index;
    }

    #region ABSTRACT IMPLEMENTATION

    /// <summary>
    /// No pass is sent to the player's own square, and none is sent while inactive.
    /// </summary>
    protected override void DoAccept()
    {
        if (startIndex != currentIndex)
        {
            if (onClick != null && isActive)
            {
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

    private void openActionMenu()
    {
        List<SquareIndex> squareList = board.RetrieveSquareListInLine(startIndex, currentIndex);
        List<Player> playerList = board.RetrieveOpponentListOnPass(squareList, player, actionPassMenu.currentAbility, false);
        actionPassMenu.UpdateMenu(currentIndex, playerList);
    }

    /// <summary>
    /// Accepts any active tile or the start square and redraws for it. In automatic camera mode the
    /// camera centres on a targeted player, or otherwise shifts toward the screen edge the target
    /// sits on. The cursor sound plays even when the square is rejected.
    /// </summary>
    protected override void MoveTo(SquareIndex index)
    {
        if (board.isIndexInActiveTileList(index) || index == startIndex)
        {
            currentIndex = index;
            rotateArrow();
            player.Flip(currentIndex.x < startIndex.x);
            create(startIndex, currentIndex);
            List<SquareIndex> squareList = board.RetrieveSquareListInLine(startIndex, currentIndex);
            List<Player> playerList = board.RetrieveOpponentListOnPass(squareList, player, actionPassMenu.currentAbility, false);
            updateBoard(playerList, squareList);
            updateActionMenu(playerList, squareList);

            if (board.gameCamera.IsAuto)
            {
                Player player = board.RetrievePlayerOnSquare(index);
                if (player != null)
                {
                    board.gameCamera.MoveToIndex(currentIndex);
                }
                else 
                {
                    Vector3 edge = board.IsIndexOnScreenEdge(index);
                    if (edge != Vector3.zero)
                    {
                        // The edge direction is scaled to length 5 before being passed to
                        // MoveDelta.
                        board.gameCamera.MoveDelta((edge.normalized * 1f) * 5f, 2f);
                    }
                }
            }
        }
        Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.CursorMove);
    }

    /// <summary>
    /// Turns this object so local +x points from the start to the target on the board plane, with
    /// index y mapped to world z; create draws the arc along that local +x.
    /// </summary>
    private void rotateArrow()
    {
        Vector2 newVector = currentIndex.V2 - startIndex.V2;
        transform.rotation = Quaternion.FromToRotation(Vector3.right, new Vector3(newVector.x, 0, newVector.y));
    }

    /// <summary>
    /// Rebuilds the arc as a semicircle whose diameter is the start-to-end distance, sampled at
    /// angles of -90° + 18° × i in local x-y, so it bulges along local y. Points 1 to 9 are used,
    /// shifted so point 1 sits on the origin. The 8 segments between them are stretched, rotated
    /// and centred on their midpoints, and the last one is the head piece. Example: distance 4
    /// gives radius 2, point 1 at (0.098, 0.618), point 5 at the top (2, 2) and point 9 at (3.902,
    /// 0.618).
    /// </summary>
    private void create(SquareIndex startIndex, SquareIndex endIndex)
    {
        if (arrow != null)
        {
            Destroy(arrow);
        }

        arrow = new GameObject("Arrow");

        float hypotenuseValue;
        SquareIndex delta = endIndex - startIndex;
        hypotenuseValue = delta.magnitude;

        float radius = hypotenuseValue * 0.5f;
        Vector2 arcCenter = new Vector2(radius, 0);
        float angle = Mathf.PI; //180º
        int iteration = 10;

        int initIt = 1;
        // pointList[0] stays at its default; only indices 1 to 9 are filled and read.
        Vector2[] pointList = new Vector2[iteration];
        for (int i = initIt; i < iteration; i++)
        {
            float newAngle = -(Mathf.PI * 0.5f) + (angle * ((float)i / iteration));
            float newX = arcCenter.x + (Mathf.Sin(newAngle) * radius);
            float newY = arcCenter.y + (Mathf.Cos(newAngle) * radius);
            pointList[i] = new Vector2(newX, newY);
        }

        float xBase = -pointList[initIt].x;
        float yBase = -pointList[initIt].y;

        for (int i = initIt; !(i >= (iteration - 1)); i++)
        {
            Vector2 point01 = pointList[i];
            Vector2 point02 = pointList[i + 1];

            Vector2 newVector = point02 - point01;
            Vector2 midPoint = point01 + (newVector * 0.5f);

            float rot = MathUtil.signedAngle(newVector, Vector2.right);

            GameObject newGameObject;
            PassArrow_01 passArrow01 = null;
            if (i == iteration - 2)
            {
                newGameObject = Instantiate(arrowPart02);
            }
            else
            {
                newGameObject = Instantiate(arrowPart01);
                passArrow01 = newGameObject.GetComponent<PassArrow_01>();
            }

            newGameObject.transform.Rotate(0, 0, rot);
            newGameObject.transform.localScale = new Vector3(newVector.magnitude, 1, 1);

            newGameObject.transform.parent = arrow.transform;
            newGameObject.transform.localPosition = new Vector3(xBase + midPoint.x, yBase + midPoint.y, 0);

            // Horizontal extent of this segment, handed to the shadow together with its position.
            float distance = Mathf.Abs(point02.x - point01.x);
            if (passArrow01 != null)
            {
                passArrow01.init();
                passArrow01.setShadowPosition(new Vector3(xBase + midPoint.x, yBase + midPoint.y, 0), distance);
            }
        }

        // The arc is parented with an identity local transform, so it follows the heading set by
        // rotateArrow.
        arrow.transform.parent = transform;
        arrow.transform.localPosition = Vector3.zero;
        arrow.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Forwards the line squares and opponents to the board; currentIndex fills both of the last
    /// two parameters.
    /// </summary>
    private void updateBoard(List<Player> playerList, List<SquareIndex> indexList)
    {
        board.UpdatePassOrShootTileList(indexList, playerList, startIndex, currentIndex, currentIndex);
    }

    private void updateActionMenu(List<Player> playerList, List<SquareIndex> indexList)
    {
        actionPassMenu.UpdateMenu(currentIndex, playerList);
    }

    #endregion
}
