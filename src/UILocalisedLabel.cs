/*
 * Sets the required Text once, at Awake, to the upper-cased localised string for stringId.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UILocalisedLabel : MonoBehaviour {

	public string stringId;

	private Text label;

	void Awake () {
		this.label = GetComponent<Text> ();
		this.label.text = LocalisationManager.Retrieve(stringId).ToUpper();
	}

}
