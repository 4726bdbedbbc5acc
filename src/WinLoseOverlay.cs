/*
 * Shows the match result screen. Init activates the object and fills the localised labels. On a
 * draw it shows both emblems; otherwise it shows one emblem, with the win or lose text, background
 * and animation chosen from the human player's point of view. Animation events play sounds, and
 * animationEnded runs the callback and destroys the overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WinLoseOverlay : UIMenu
{
	public Sprite winBackground;
	public Sprite loseBackground;
	public Text winLabel;
	public Text loseLabel;
	public Text drawLabel;
	public Image background;

	public TeamEmblem leftTeamEmblem;
	public TeamEmblem rightTeamEmblem;

	private Action onCompleteAction;
	private Animation animation;

	private AnimationEventHandler animationEventHandler;

	public void Init(Match match, Action onCompleteAction)
	{
		gameObject.SetActive(true);

		this.onCompleteAction = onCompleteAction;

		animation = GetComponent<Animation>();
		animationEventHandler = GetComponent<AnimationEventHandler>();
		animationEventHandler.OnEventTriggered += HandleOnAnimationEventTriggered;

		string teamWin = LocalisationManager.Retrieve("teamWin");
		string youWin = LocalisationManager.Retrieve("youWin");
		loseLabel.text = LocalisationManager.Retrieve("youLose").ToUpper();
		drawLabel.text = LocalisationManager.Retrieve("draw").ToUpper();

		if (match.IsDraw)
		{
			winLabel.gameObject.SetActive(false);
			loseLabel.gameObject.SetActive(false);
			drawLabel.gameObject.SetActive(true);
			leftTeamEmblem.gameObject.SetActive (true);
			rightTeamEmblem.gameObject.SetActive (true);
			leftTeamEmblem.Init (match.p1Team.teamConfig);
			rightTeamEmblem.Init (match.p2Team.teamConfig);
			background.sprite = loseBackground;
			animation.Play ("DrawOverlay_Animation");
		}
		else
		{
			Team winTeam;
			bool isHumanWin;

			// With two human teams, the actual winner is named and the screen always counts as a
			// win.
			bool isBothHuman = !match.p1Team.isAI && !match.p2Team.isAI;

			if (isBothHuman)
			{
				winTeam = match.HasP1Won ? match.p1Team : match.p2Team;
				isHumanWin = true;
			}
			else
			{
				// Against the AI, winTeam is set to the human side and isHumanWin checks whether
				// that side won. For example, a human p1 with p2 winning gives false. winTeam
				// stays the human team even on a loss, so the emblem shown is the human's.
				winTeam = match.p1Team.isAI ? match.p2Team : match.p1Team;

				if (match.HasP1Won)
				{
					// p1 won
					isHumanWin = winTeam == match.p1Team;
				}
				else
				{
					// p2 won
					isHumanWin = winTeam == match.p2Team;
				}
			}

			winLabel.gameObject.SetActive(isHumanWin);
			loseLabel.gameObject.SetActive(!isHumanWin);
			drawLabel.gameObject.SetActive(false);

			// The #team placeholder in the localised teamWin text is replaced by the winner's
			// name. This text is used only when both teams are human.
			teamWin = teamWin.Replace ("#team", winTeam.teamConfig.name);

			winLabel.text = isBothHuman ? teamWin.ToUpper () : youWin.ToUpper();

			leftTeamEmblem.gameObject.SetActive (false);
			rightTeamEmblem.gameObject.SetActive (true);
			rightTeamEmblem.Init (winTeam.teamConfig);

			background.sprite = isHumanWin ? winBackground : loseBackground;

			animation.Play (isHumanWin ? "WinOverlay_Animation" : "LoseOverlay_Animation");
		}
	}

	private void HandleOnAnimationEventTriggered (string eventId)
	{
		switch (eventId)
		{
			case "AudioIn": 
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.WooshIn);
				break;
			case "WinAudioIn":
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.Clash);
				break;
			case "LoseAudioIn":
				AudioManager.Instance.PlaySFX (AudioDatabase.Instance.LoseMatch);
				break;

		}
	}

	private void animationEnded()
	{
		if (onCompleteAction != null)
		{
			onCompleteAction();
		}

		Destroy(gameObject);
	}
}
