/*
 * Straight shot arrow: a body and a head under one transform, placed at the start square and
 * turned toward the end square.
 */
using UnityEngine;

public class NormalShootArrow : BaseShootArrow
{
    public ShootArrowTile arrowHead;
    public ShootArrowTile arrowBody;

    public void Init(Board board)
    {
        this.board = board;
    }

    public override void UpdateArrow(SquareIndex startIndex, SquareIndex endIndex)
    {
        Vector2 direction = endIndex.V2 - startIndex.V2;
        Quaternion newRotation = Quaternion.FromToRotation(Vector3.right, new Vector3(direction.x, 0, direction.y));

        // From (2,3) to (6,3) the magnitude is 4, giving a size of 3: the body stretches to 3
        // units, and both body and head sit 3 units along local x.
        float size = direction.magnitude - 1;
        arrowBody.transform.localScale = new Vector3(size, 1, 1);
        arrowBody.transform.localPosition = new Vector3(size, 0, 0);
        arrowHead.transform.localPosition = new Vector3(size, 0, 0);

        transform.position = board.IndexToWorld(startIndex);
        transform.rotation = newRotation;
    }

    public override void SetColour(Color colour)
    {
        arrowHead.SetColour(colour);
        arrowBody.SetColour(colour);
    }

}
