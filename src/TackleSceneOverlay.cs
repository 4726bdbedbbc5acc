/*
 * Plays a one-shot tackle cutscene. Init sets Animator flags for success and inflicted status, and
 * builds the tackler, the dribbler and a second copy of the dribbler for the damage shot. It then
 * picks a 7- or 11-a-side background and points each face, hair and kit sprite animator at the
 * tackle, jump or damage sprite folder. Animation events trigger the tackle or hit sounds. When
 * the animation ends, the stored callback runs and the overlay destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TackleSceneOverlay : UIMenu
{
	public Sprite sevenASideBackground;
	public Sprite elevenASideBackground;

	public PlayerBuilder tacklerBuilder;
	public PlayerBuilder dribblerBuilder;

	public PlayerBuilder damagePlayerBuilder;

	public Image background;

	public CustomSpriteAnimator tacklerFaceCustomSpriteAnimator;
	public CustomSpriteAnimator tacklerHairCustomSpriteAnimator;
	public CustomSpriteAnimator tacklerKitCustomSpriteAnimator;

	public CustomSpriteAnimator dribblerFaceCustomSpriteAnimator;
	public CustomSpriteAnimator dribblerHairCustomSpriteAnimator;
	public CustomSpriteAnimator dribblerKitCustomSpriteAnimator;

	public CustomSpriteAnimator damagePlayerFaceCustomSpriteAnimator;
	public CustomSpriteAnimator damagePlayerHairCustomSpriteAnimator;
	public CustomSpriteAnimator damagePlayerKitCustomSpriteAnimator;

	private Animator animator;

	private Action onCompleteAction;

	private AnimationEventHandler animationEventHandler;

	public void Init(Player tackler, Player dribbler, AbilityData tackleAbility, AbilityData dribbleAbility, string gameMode, TackleResult tackleResult, Action callback)
	{
		animator = GetComponent<Animator>();
		// The Animator reads these two bools to choose its success or fail branch and its status
		// branch; their names come from AnimParamId below.
		animator.SetBool(AnimParamId.Success, tackleResult.IsSuccess);
		animator.SetBool(AnimParamId.Status, tackleResult.tackleInflictedStatusResult.hasInflictedStatus);

		onCompleteAction = callback;

		tacklerBuilder.Init(tackler.team.teamConfig, tackler.playerConfig, tackler.team.useAwayKit);
		dribblerBuilder.Init(dribbler.team.teamConfig, dribbler.playerConfig, dribbler.team.useAwayKit);
		// The damaged player is the dribbler, so this builder reuses the dribbler's team and
		// player config.
		damagePlayerBuilder.Init(dribbler.team.teamConfig, dribbler.playerConfig, dribbler.team.useAwayKit);

		background.sprite = gameMode == GameMode.SevenASide ? sevenASideBackground : elevenASideBackground;

		// Each SetSpriteId call gets a sprite folder, a default id and the player's own id; the
		// defaults are Face01, Hair06 and Kit05 for all three roles.
		tacklerFaceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Tackle", FaceId.Face01, tackler.playerConfig.faceId);
		tacklerHairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Tackle", HairId.Hair06, tackler.playerConfig.hairId);
		tacklerKitCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Tackle", KitId.Kit05, tackler.team.teamConfig.kitId);

		dribblerFaceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Jump", FaceId.Face01, dribbler.playerConfig.faceId);
		dribblerHairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Jump", HairId.Hair06, dribbler.playerConfig.hairId);
		dribblerKitCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Jump", KitId.Kit05, dribbler.team.teamConfig.kitId);

		damagePlayerFaceCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Damage", FaceId.Face01, dribbler.playerConfig.faceId);
		damagePlayerHairCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Damage", HairId.Hair06, dribbler.playerConfig.hairId);
		damagePlayerKitCustomSpriteAnimator.SetSpriteId("Sprites/Scenes/Damage", KitId.Kit05, dribbler.team.teamConfig.kitId);

		animationEventHandler = GetComponent<AnimationEventHandler>();
		animationEventHandler.OnEventTriggered += HandleOnAnimationEventTriggered;
	}

	private void HandleOnAnimationEventTriggered (string eventId)
	{
		switch (eventId)
		{
			// Success and Fail share the tackle sound, Status plays the hit sound, and any other
			// id plays nothing.
			case "Success": 
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.SceneTackle);
				break;
			case "Fail":
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.SceneTackle);
				break;
			case "Status":
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.SceneHit);
				break;
				
		}
	}

	/// <summary>
	/// Runs the callback before destroying the overlay, so the caller resumes while this object
	/// still exists.
	/// </summary>
	private void OnAnimationEnded()
	{
		if (onCompleteAction != null)
		{
			onCompleteAction();
		}

		Destroy(gameObject);
	}

	public class AnimParamId
	{
		public static string Success = "Success";
		public static string Status = "Status";
	}
}
