/*
 * Holds the board's layer name for lookups by name.
 */
using UnityEngine;

public class LayerNames {


	public static string BoardLayer = "BoardLayer";
}
