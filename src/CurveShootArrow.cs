/*
 * Draws a curved shot as a chain of prefab segments, one for each gap between consecutive board
 * points, rebuilt from scratch on every UpdateArrow.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurveShootArrow : BaseShootArrow
{
    public GameObject arrowBodyPrefab;
    public GameObject arrowHeadPrefab;
    private List<ShootArrowTile> arrowPartList;
    
    /// <summary>
    /// Must run before UpdateArrow or SetColour, since it creates the part list they both use.
    /// </summary>
    public void Init(Board board)
    {
        this.board = board;
        arrowPartList = new List<ShootArrowTile>();
    }

    public override void UpdateArrow(SquareIndex startIndex, SquareIndex endIndex)
    {
        for (int i = 0; i < arrowPartList.Count; i++)
        {
            ShootArrowTile arrowTile = arrowPartList[i];
            Destroy(arrowTile.gameObject);
        }
        arrowPartList.Clear();

        // Each pair of neighbouring points gives one part and the last pair gives the head: five
        // points give three body parts and one head.
        List<Vector2> indexList = board.RetrievePointListInCurvedShot(startIndex, endIndex);
        for (int i = 0; i < indexList.Count - 1; ++i)
        {
            Vector2 currentIndex = indexList[i];
            Vector2 nextIndex = indexList[i + 1];
            Vector2 direction = nextIndex - currentIndex;
            // The angle is negated before it is used as a rotation about the Y axis, where the
            // board's 2D y lies along world z.
            float angle = MathUtil.signedAngle(direction, Vector2.right);

            if (i < indexList.Count - 2)
            {
                this.InstantiateArrowPart(this.arrowBodyPrefab, -angle, direction.magnitude, currentIndex);
            }
            else
            {
                this.InstantiateArrowPart(this.arrowHeadPrefab, -angle, direction.magnitude, currentIndex);
            }
        }
    }

    private void InstantiateArrowPart(GameObject arrowPartPrefab, float angle, float scale, Vector3 position)
    {
        ShootArrowTile shootArrowTile = Instantiate(arrowPartPrefab).GetComponent<ShootArrowTile>();
        shootArrowTile.transform.Rotate(0, angle, 0);
        // Stretching along local x makes each part span the distance to the next point.
        shootArrowTile.transform.localScale = new Vector3(scale, 1, 1);
        shootArrowTile.transform.parent = transform;
        shootArrowTile.transform.position = new Vector3(position.x, 0, position.y);
        arrowPartList.Add(shootArrowTile);
    }

    /// <summary>
    /// Recolours only the parts that exist at the time of the call; parts built by a later
    /// UpdateArrow are not touched.
    /// </summary>
    public override void SetColour(Color colour)
    {
        for (int i = 0; i < arrowPartList.Count; i++)
        {
            ShootArrowTile arrowTile = arrowPartList[i];
            arrowTile.SetColour(colour);
        }
    }
}
