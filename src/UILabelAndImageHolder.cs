/*
 * Lays out a label and an image side by side as one group, in either order, centred on the local
 * origin or aligned to it on the left or right. UpdatePosition measures both widths and places the
 * first and second element. For example, a 100-wide label and a 30-wide image at scale 1 give an
 * image width of 40 and a total of 140. In LabelAndImage mode that puts the label at -20 and the
 * image at 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILabelAndImageHolder : MonoBehaviour {

	public Text label;
	public RectTransform imageTransform;

	public Mode mode;
	public Alignment alignment;

	public enum Mode {
		LabelAndImage,
		ImageAndLabel
	}

	public enum Alignment {
		Left,
		Center,
		Right
	}
		

	public void UpdateLabel( string labelText ) {
		this.label.text = labelText;
		this.UpdatePosition ();
	}

	public void UpdatePosition() {
		float labelWidth = UIUtil.CalculateLabelWidth (this.label, this.label.text);
		// Adds 10 units of spacing to the image's width before scaling, so the gap shrinks or
		// grows with the image's scale.
		float imageWidth = (this.imageTransform.sizeDelta.x + 10f) * this.imageTransform.localScale.x;

		float totalWidth = labelWidth + imageWidth;

		float firstXPosition;
		float secondXPosition;

		if( this.mode == Mode.LabelAndImage ) {
			firstXPosition = -(totalWidth/2) + (labelWidth/2);
			secondXPosition = totalWidth/2 - imageWidth/2;
		}
		else {
			firstXPosition = -(totalWidth/2) + (imageWidth/2);
			secondXPosition = totalWidth/2 - labelWidth/2;
		}
			
		if( this.alignment == Alignment.Left ) {
			// This shifts the group so its left edge sits at x 0. In the example above the label
			// moves to 50 and the image to 120.
			firstXPosition += totalWidth/2;
			secondXPosition += totalWidth/2;
		}
		else if( this.alignment == Alignment.Right ) {
			firstXPosition -= totalWidth/2;
			secondXPosition -= totalWidth/2;
		}

		if( this.mode == Mode.LabelAndImage ) {
			this.label.rectTransform.localPosition = this.label.rectTransform.localPosition.SetX(firstXPosition);
			this.imageTransform.localPosition = this.imageTransform.localPosition.SetX(secondXPosition);
		}
		else {
			this.imageTransform.localPosition = this.imageTransform.localPosition.SetX(firstXPosition);
			this.label.rectTransform.localPosition = this.label.rectTransform.localPosition.SetX(secondXPosition);
		}
	}
}
