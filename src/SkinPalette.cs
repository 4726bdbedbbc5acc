/*
 * Paints the first five skin swatches from the palette and places the selector at x = -70 + 35 ×
 * index; for example, index 2 gives x = 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkinPalette : MonoBehaviour {
	public Transform selector;
	public Image[] skinColors;

	int startx = -70;
	int sizex = 35;

	// Public
	public void Init()
	{
		for (int i = 0; i < 5; ++i)
		{
			skinColors[i].color = ColorPalette.SkinColorList[i];
		}
	}

	public void SetIndex(int index)
	{
		selector.localPosition = new Vector3 (startx + index * sizex, selector.localPosition.y, selector.localPosition.z);
	}
}
