/*
 * Shows both teams' upper-case names and emblems for a versus intro and plays clash and whoosh
 * sounds on animation events. It finishes through End, which runs the stored callback and then
 * destroys the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VSOverlay : UIMenu
{
	public Text p1TeamName;	
	public Text p2TeamName;	

	public TeamEmblem p1TeamEmblem;
	public TeamEmblem p2TeamEmblem;

	private Action onCompleteAction;

	private AnimationEventHandler animationEventHandler;

	public void Init(TeamConfig p1TeamConfig, TeamConfig p2TeamConfig, Action onCompleteAction)
	{
		this.onCompleteAction = onCompleteAction;

		p1TeamName.text = p1TeamConfig.name.ToUpper();
		p2TeamName.text = p2TeamConfig.name.ToUpper();

		p1TeamEmblem.Init(p1TeamConfig);
		p2TeamEmblem.Init(p2TeamConfig);

		animationEventHandler = GetComponent<AnimationEventHandler>();
		animationEventHandler.OnEventTriggered += HandleOnAnimationEventTriggered;
	}

	void Update()
	{
		// A left click skips the intro by taking the same End path used when the animation
		// finishes.
		if (Input.GetMouseButtonDown(0))
		{
			End();
		}
	}

	private void animationEnded()
	{
		End();
	}

	private void End()
	{
		if (onCompleteAction != null)
		{
			onCompleteAction();
		}

		Destroy(gameObject);
	}

	private void HandleOnAnimationEventTriggered (string eventId)
	{
		// Unrecognised event ids play nothing.
		switch (eventId)
		{
			case "AudioIn": 
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.Clash);
				break;
			case "WooshIn":
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.WooshIn);
				break;
			case "WooshOut":
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.WooshOut);
				break;
		}
	}
}
