using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stacks the given transforms vertically inside listTransform, 75 units apart, and sizes and
/// positions the list for a panel. init reparents every item, so they are moved out of their former
/// parents.
/// </summary>
public class VerticalList : MonoBehaviour {

	const float itemSize = 75f;

	public RectTransform listTransform;

	private RectTransform panelTransform;
	
	
	public void init (List<Transform> transformList) {
		// Height allows 76 units per item, while positions step by 75. For example, three items
		// give a height of 228, with children at -37.5, -112.5 and -187.5.
		float contentHeight = transformList.Count * (itemSize + 1f);
		float firstItemOffset = -itemSize *0.5f;
		this.listTransform.sizeDelta = new Vector2 (this.listTransform.rect.size.x, contentHeight);
		for (int i = 0; i < transformList.Count ; i++) {
			float childHeight = firstItemOffset - i * itemSize;
			transformList [i].SetParent (this.listTransform);
			transformList [i].localPosition = new Vector3(0f, childHeight, 0f );
		}

		this.panelTransform = this.GetComponent<RectTransform>();
		// Sets the list's y to half the panel's height and keeps x and z.
		this.listTransform.localPosition =  new Vector3 (this.listTransform.localPosition.x, this.panelTransform.sizeDelta.y*0.5f, this.listTransform.localPosition.z);
	}
}
