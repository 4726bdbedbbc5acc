/*
 * Marks a board square's object with its grid index.
 */
using UnityEngine;

public class BoardSquare : MonoBehaviour {
    public SquareIndex index;
}
