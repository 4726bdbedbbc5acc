/*
 * Scrolls a single-line Text back and forth when the message is wider than its rect. SetText
 * measures the new text and resets the scroll, and Update then moves the label each frame.
 * Messages that fit stay still and keep their original alignment.
 */
using UnityEngine;

using UnityEngine.UI;

public class HorizontalScrollLabel : MonoBehaviour {
	
	const float Speed = 5f;
	
	Text label;
	RectTransform labelRectTransform;
	float labelLength;
	float messageLength;
	float currentX;
	float offset;
	float currentDir;
	TextAnchor originalAnchor;

	void Awake() {
		this.label = GetComponent<Text>();
		this.labelRectTransform = this.label.GetComponent<RectTransform>();
		this.originalAnchor = this.label.alignment;
	}

	public void SetText( string message ) {
		this.label.text = message;
		// Forces a layout pass, so sizeDelta and the measured width reflect the new text before
		// they are read.
		Canvas.ForceUpdateCanvases();
		this.labelLength = this.labelRectTransform.sizeDelta.x;

		this.messageLength = UIUtil.CalculateLabelWidth (this.label, message);
		this.currentX = 0f;
		// This is how far the text overflows. For example, a 300-wide message in a 200-wide label
		// gives an offset of 100, so the text scrolls left until currentX drops below -100, then
		// right until currentX passes 0.
		this.offset = this.messageLength - this.labelLength;
		this.currentDir = 1f;
		
		// Resets x to the fixed 2-unit inset that Update also adds to currentX.
		this.labelRectTransform.anchoredPosition = new Vector2( 2, this.labelRectTransform.anchoredPosition.y);

		if (this.offset > 0) {
			// Left alignment makes the text start at the inset, so scrolling reveals the overflow
			// on the right.
			this.label.alignment = TextAnchor.MiddleLeft;
		}
		else {
			this.label.alignment = this.originalAnchor;
		}
	}

	void Update() {
		
		if( this.offset > 0f ) {
			// Moves at 5 units per second. A positive direction decreases x, which shifts the text
			// left.
			this.currentX -= Speed * Time.deltaTime * this.currentDir;
			this.labelRectTransform.anchoredPosition = new Vector2( 2+ this.currentX, this.labelRectTransform.anchoredPosition.y );

			if (this.currentDir > 0f && Mathf.Abs( this.currentX ) > this.offset) {
				this.currentDir = -1f;
			}
			else if(this.currentDir < 0f && this.currentX > 0f) {
				this.currentDir = 1f;
			}
		}
	}
}
