/*
 * Shows one image from images for the current option of the OptionItemUIButton on the same object,
 * in place of its text value label. All images start hidden, and one is shown on each value change
 * while this component is enabled; images is indexed by option index.
 */
using UnityEngine;

public class OptionItemImage : MonoBehaviour {

	public GameObject[] images;

	private int prevIndex;
	private OptionItemUIButton optionItem;

	void Awake() {
		optionItem = GetComponent<OptionItemUIButton>();
		optionItem.valueTitle.gameObject.SetActive(false);
		foreach (GameObject image in images) {
			image.SetActive(false);
		}
	}
	
	void OnEnable() {
		optionItem.OnValueChanged += HandleOnOptionValueChanged;
	}
	
	void OnDisable() {
		optionItem.OnValueChanged -= HandleOnOptionValueChanged;
	}

	/// <summary>
	/// prevIndex starts at 0, so the first change hides images[0] and shows the image for the new
	/// index.
	/// </summary>
	private void HandleOnOptionValueChanged(object value) {
		images[prevIndex].SetActive(false);
		images[optionItem.currentIndex].SetActive(true);
		prevIndex = optionItem.currentIndex;
	}
}
