/*
 * Turns left-mouse input into down, drag and release events carrying screen-space positions, and
 * ignores any press that begins over UI. Holding the right button raises OnCursorRightDrag every
 * frame.
 */
using System;
using UnityEngine;

public class GameCursor : MonoBehaviour {

	private const float rayDistance = 1000f;
	/// <summary>
	/// This value is compared with a squared distance, so the threshold is about 15.8 pixels.
	/// </summary>
	private const float dragDelta = 250f;

	public event Action<Vector3> OnCursorDown;
	public event Action<Vector3> OnCursorUp;
	public event Action<Vector3> OnCursorDrag;
	public event Action<Vector3> OnCursorDragUp;

	public event Action<Vector3> OnCursorRightDrag;

	private Vector3 hitDownPosition;
	private Vector3 rightHitDownPosition;
	private bool hasDragged;
	/// <summary>
	/// Set when a press starts over UI; it swallows the pressed and up handling until that release,
	/// when it is cleared.
	/// </summary>
	private bool hasClickedOnUI;

	private void Update() {
		if (Input.GetMouseButtonDown(0)) {
			UpdateCursorDown();
		}
		if (Input.GetMouseButton(0)) {
			UpdateCursorPressed();
		}
		if (Input.GetMouseButtonUp(0)) {
			UpdateCursorUp();
		}
		if (Input.GetMouseButton(1) && OnCursorRightDrag != null) {
			OnCursorRightDrag(Input.mousePosition);
		}
	}

	private void UpdateCursorDown() {
		if (UIUtil.IsPointerOverGameObject()) {
			hasClickedOnUI = true;
			return;
		}

		hasDragged = false;
		hitDownPosition = Input.mousePosition;

		if (OnCursorDown != null) {
			OnCursorDown(Input.mousePosition);
		}
	}

	private void UpdateCursorPressed() {
		if (hasClickedOnUI) {
			return;
		}

		if (hasDragged) {
			if (OnCursorDrag != null) {
				OnCursorDrag(Input.mousePosition);
			}
		} else {
			Vector3 pos = Input.mousePosition;
			// The press becomes a drag once the squared distance exceeds 250. For example, a move
			// of (12, 11) gives 144 + 121 = 265. OnCursorDrag then fires from the next frame on.
			if ((hitDownPosition - pos).sqrMagnitude > dragDelta) {
				hasDragged = true;
			}
		}
	}

	private void UpdateCursorUp() {
		if (hasClickedOnUI) {
			hasClickedOnUI = false;
			return;
		}

		// OnCursorUp fires only for a release without a drag, while OnCursorDragUp fires on every
		// release that did not start over UI.
		if (!hasDragged) {
			if (OnCursorUp != null) {
				OnCursorUp(Input.mousePosition);
			}
		}
		if (OnCursorDragUp != null) {
			OnCursorDragUp(Input.mousePosition);
		}
	}
}
