/*
 * Base for shot-arrow visuals that redraw between two squares and recolour themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class BaseShootArrow : MonoBehaviour
{
    protected Board board;

    public abstract void UpdateArrow(SquareIndex startIndex, SquareIndex endIndex);
    public abstract void SetColour(Color colour);
}
