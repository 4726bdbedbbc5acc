/*
 * Lays out a row of page-indicator crumbs and highlights the current one. init uses the scene's
 * crumb object as the first entry and clones it for the rest, spacing them 35 units apart under
 * the same parent. updateIndex then moves the selected sprite from the old index to the new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCrumbList : MonoBehaviour {

	public Sprite crumbSelectedSprite;
	public Sprite crumbUnselectedSprite;
	public GameObject crumb;

	private const float itemSize = 35.0f;
	private int currentIndex;
	private Image[] crumbs;

	public void init(int numItems) {
		currentIndex = 0;
		crumbs = new Image[numItems];
		// For example, with numItems 4 the offset is -70, so the crumbs sit at x -70, -35, 0 and
		// 35.
		float offset = -(numItems * itemSize) / 2.0f;
		crumbs[0] = crumb.GetComponent<Image>();
		crumbs[0].sprite = crumbSelectedSprite;
		crumbs[0].transform.localPosition = new Vector3(offset, crumb.transform.localPosition.y, crumb.transform.localPosition.z);

		for (int index = 1; index < numItems; index++) {
			GameObject crumbCopy = Instantiate(crumb);
			crumbs[index] = crumbCopy.GetComponent<Image>();
			crumbs[index].sprite = crumbUnselectedSprite;
			crumbCopy.transform.SetParent(crumb.transform.parent);
			crumbCopy.transform.localPosition = new Vector3(offset + (itemSize * index), crumb.transform.localPosition.y, crumb.transform.localPosition.z);
			crumbCopy.transform.localScale = crumb.transform.localScale;
		}
	}

	/// <summary>
	/// Only the previously selected crumb and the new one change; index must lie between 0 and
	/// numItems minus one.
	/// </summary>
	public void updateIndex(int index) {
		crumbs[currentIndex].sprite = crumbUnselectedSprite;
		currentIndex = index;
		crumbs[currentIndex].sprite = crumbSelectedSprite;
	}
}
