/*
 * Snaps the object's local position to a screen edge once, in Awake, according to anchorType. Top
 * and Bottom change only y, while LeftBottom and RightBottom set both x and y. The z coordinate is
 * always kept, and any other anchor value leaves the position unchanged.
 */
using UnityEngine;

public class UIAnchor : MonoBehaviour {

	public AnchorType anchorType;

	Transform cachedTransform;

	void Awake () {
		this.cachedTransform = this.transform;
		Vector3 position = this.cachedTransform.localPosition;

		switch (this.anchorType) {
		case AnchorType.Top: 
			position = new Vector3(this.cachedTransform.localPosition.x, ScreenDimension.screenTop, this.cachedTransform.localPosition.z);
			break;
		case AnchorType.Bottom:
			position = new Vector3(this.cachedTransform.localPosition.x, ScreenDimension.screenBottom, this.cachedTransform.localPosition.z);
			break;
		case AnchorType.LeftBottom:
			position = new Vector3(ScreenDimension.screenLeft, ScreenDimension.screenBottom, this.cachedTransform.localPosition.z);
			break;
		case AnchorType.RightBottom:
			position = new Vector3(ScreenDimension.screenRight, ScreenDimension.screenBottom, this.cachedTransform.localPosition.z);
			break;
		}
			
		this.cachedTransform.localPosition = position;
	}

}
