/*
 * Holds prefab references, assigned on the component, for the board square and for eight kinds of
 * square marker object.
 */
using UnityEngine;

public class BoardDatabase : MonoBehaviour {
    public GameObject boardSquarePrefab;
    public GameObject squareMovePrefab;
    public GameObject squareTickPrefab;
    public GameObject squareEmptyPrefab;
    public GameObject squarePlayerPrefab;
    public GameObject squarePassivePrefab;
    public GameObject squarePassPrefab;
    public GameObject squareCrossPrefab;
    public GameObject squareBlockPrefab;
}
