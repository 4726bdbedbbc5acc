/*
 * Turns an arrow tile about the world up axis by the given degrees, then keeps its shadow offset
 * 0.025 in +x and -z from the tile.
 */
using UnityEngine;

public class MoveArrowTile : MonoBehaviour 
{
    private const float offset = 0.025f;

    public GameObject tile;
    public GameObject tileShadow;

    public void rotate(int angle)
    {
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.up);
        tileShadow.transform.position = new Vector3(tile.transform.position.x + offset, tileShadow.transform.position.y, tile.transform.position.z - offset);
    }
}
