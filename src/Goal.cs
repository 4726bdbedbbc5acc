/*
 * Moves a ball transform from its current position to a goal target or a post marker over
 * successive frames, then invokes the callback it was given.
 */
using UnityEngine;
using System.Collections;
using System;

public class Goal : MonoBehaviour {

	/// <summary>
	/// pos grows by deltaTime * 2.5 per step, so the move lasts about 0.4 seconds.
	/// </summary>
	private const float speed = 2.5f;

	public Transform goalPosLeft;
	public Transform goalPosCenter;
	public Transform goalPosRight;
	public Transform upperPostPos;
	public Transform lowerPostPos;

	private Transform ballTransform;
	private float pos;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Action onCompleteAction;

	public void StartGoalAnimation (Transform ballTransform, GoalSide goalSide, Action onCompleteAction) {
		this.ballTransform = ballTransform;
		this.onCompleteAction = onCompleteAction;

		startPosition = ballTransform.position;
		endPosition = RetrieveGoalPosition(goalSide);
		// pos is reset so each new animation starts from the ball's current position.
		pos = 0;

		StartCoroutine(updatePosition());
	}

	public void startHitPostAnimation (bool isLowerPost, Transform ballTransform, Action onCompleteAction){
		this.ballTransform = ballTransform;
		this.onCompleteAction = onCompleteAction;

		startPosition = ballTransform.position;
		endPosition = !isLowerPost ? upperPostPos.position : lowerPostPos.position;
		pos = 0;

		StartCoroutine(updatePosition());
	}

	private Vector3 RetrieveGoalPosition (GoalSide goalSide) {
		switch (goalSide) {
			case GoalSide.Left:
				return goalPosLeft.position;
			case GoalSide.Center:
				return goalPosCenter.position;
			case GoalSide.Right:
				return goalPosRight.position;
		}
		// This fallback covers any enum value not listed in the switch.
		return goalPosCenter.position;
	}

	private IEnumerator updatePosition () {
		while (pos < 1) {
			pos += Time.deltaTime * speed;
			// Vector3.Lerp clamps t to 1, so the final step lands exactly on the end position even
			// when pos overshoots.
			ballTransform.position = Vector3.Lerp(startPosition, endPosition, pos);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		if (onCompleteAction != null) {
			onCompleteAction();
		}
	}
}
