/*
 * Exposes only the visibility of the selector's tile child; the ability and barrier arrows hide
 * it.
 */
using UnityEngine;

public class Cursor3D : MonoBehaviour {
  public GameObject tile;

  public void SetTileVisible(bool isVisible) {
    tile.SetActive(isVisible);
  }
}
