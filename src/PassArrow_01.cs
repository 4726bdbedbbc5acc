/*
 * Colours a pass arrow green with a darker back and keeps a black shadow copy beside it under the
 * same parent. init must run first, since setShadowPosition moves the shadow that init creates.
 */
using UnityEngine;

public class PassArrow_01 : MonoBehaviour {

	public GameObject front;
	public GameObject back;
	public GameObject shadowPrefab;

	private GameObject shadow;

	public void init() {
        ColorPalette.setMeshToColor(front, ColorPalette.green);
        // Multiplying a Color by 0.5 halves alpha as well as the colour channels.
        ColorPalette.setMeshToColor(back, ColorPalette.green * 0.5f);
        //shadow
        shadow = Instantiate(shadowPrefab);
        ColorPalette.setMeshToColor(shadow.GetComponentInChildren<MeshFilter>().gameObject, Color.black);
        shadow.transform.parent = transform.parent;
    }

    public void setShadowPosition(Vector3 position, float magnitude) {
        shadow.transform.localPosition = new Vector3(transform.localPosition.x, 0.01f, transform.localPosition.z);
        shadow.transform.rotation = Quaternion.identity;
        shadow.transform.localScale = new Vector3(magnitude, 1, 1);
    }

}
