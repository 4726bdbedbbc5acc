/*
 * Plays the ball's Animator states and ability sprites for Ball, and turns the end of the control
 * and catch animations into the onPassControlEnd and onCatchEnd callbacks. Each wait is a one-shot
 * subscription to AnimationHandler.onAnimationEnd that removes itself on the next end event,
 * whatever animation name that event carries. init must run before any play method.
 */
using UnityEngine;
using System;

public class BallAnimator : MonoBehaviour {

	public Action onPassControlEnd;
	public Action onCatchEnd;

	AnimationHandler animationHandler;
	Animator ballAnimator;
	/// <summary>
	/// Overlay sprite that shows an ability's pass or shot look.
	/// </summary>
	public CustomSpriteAnimator ballCustomSpriteAnimator;

	public void init () {
		animationHandler = GetComponent<AnimationHandler>();
		ballAnimator = GetComponent<Animator>();
	}

	public void idle () {
		ballAnimator.Play(BallAnimationNames.BallIdle_Animation);
	}

	public void run () {
		ballAnimator.Play(BallAnimationNames.BallRun_Animation);
	}

	public void stop () {
		ballAnimator.Play(BallAnimationNames.BallStop_Animation);
	}

	public void block () {
		ballAnimator.Play(BallAnimationNames.BallBlock_Animation);
	}

	public void dribble () {
		ballAnimator.Play(BallAnimationNames.BallDribble_Animation);
	}

	public void control () {
		ballAnimator.Play(BallAnimationNames.BallControl_Animation);
		// Fires onPassControlEnd on the next end event of any animation.
		animationHandler.onAnimationEnd += controlAnimationEnded;
	}

	public void Save () {
		ballAnimator.Play(BallAnimationNames.BallCatch_Animation);
		animationHandler.onAnimationEnd += catchAnimationEnded;
	}

	void controlAnimationEnded (string animationName) {
		animationHandler.onAnimationEnd -= controlAnimationEnded;
		if (onPassControlEnd != null) {
			onPassControlEnd();
		}
	}

	void catchAnimationEnded (string animationName) {
		animationHandler.onAnimationEnd -= catchAnimationEnded;
		if (onCatchEnd != null) {
			onCatchEnd();
		}
	}

	public void Pass (string abilityId) {
		// The plain id shoot hides the overlay. Any other id, including the pass id that Ball
		// sends for clearances, picks a sprite under Sprites/Game/Ball by kind and id.
		if (abilityId == "shoot") {
			ballCustomSpriteAnimator.SetSpriteActive(false);
		} else {
			ballCustomSpriteAnimator.SetSpriteId("Sprites/Game/Ball", "pass", abilityId);
		}
		ballAnimator.Play(BallAnimationNames.Pass);
	}

	public void Shoot (AbilityData ability) {
		if (ability.id == "shoot") {
			ballCustomSpriteAnimator.SetSpriteActive(false);
		} else {
			ballCustomSpriteAnimator.SetSpriteId("Sprites/Game/Ball", "shoot", ability.id);
		}
		ballAnimator.Play(BallAnimationNames.Shoot);
	}
}

public class BallAnimationNames {
	public static string BallIdle_Animation = "BallIdle_Animation";
	public static string BallRun_Animation = "BallRun_Animation";
	public static string BallStop_Animation = "BallStop_Animation";
	public static string BallControl_Animation = "BallControl_Animation";
	public static string BallBlock_Animation = "BallBlock_Animation";
	public static string BallCatch_Animation = "BallCatch_Animation";
	public static string BallDribble_Animation = "BallDribble_Animation";
	public static string Pass = "Pass";
	public static string Shoot = "Shoot";
}

public class BallAnimationParams {
	public static readonly string IsFrozen = "IsFrozen";
	public static readonly string IsPoison = "IsPoison";
}
