/*
 * While this state is active, it listens for pass and shot results and decides how play continues;
 * subscriptions are added on entry and removed on leaving. Each result first charges the kicker's
 * ability cost and ends its current move. Play then either resumes the current team's turn, moves
 * to the next turn, or starts an overlay chain. Offside pauses the team, shows an overlay and
 * possibly a one-time Story tutorial, then gives the opponent a free kick at the ball's square
 * unless time is up. A goal plays a goal scene, records the goal, shows the score overlay and
 * resumes the match.
 */
using System.Collections;
using UnityEngine;

public class GameState : FSMState
{
	private Game game;
	private GoalOverlay goalOverlay;
	private OffsideOverlay offsideOverlay;
	private ConversationMenu conversationMenu;

	public GameState(StateId stateId, FSMStateMachine stateMachine, Game game) : base(stateId, stateMachine)
	{
		this.game = game;
	}

	public override void DoBeforeEntering ()
	{
		game.ball.OnPassEnded += HandleOnPassEnded;
		game.ball.OnShotEnded += HandleOnShotEnded;
	}

	public override void DoBeforeLeaving () {
		game.ball.OnPassEnded -= HandleOnPassEnded;
		game.ball.OnShotEnded -= HandleOnShotEnded;
	}

	public override void Reason(GameObject player, GameObject npc)
	{
	}

	public override void Act(GameObject player, GameObject npc)
	{
	}

	/// <summary>
	/// Offside is checked before turnover, so an offside pass follows the offside path even when it
	/// is also a turnover.
	/// </summary>
	private void HandleOnPassEnded (bool success, bool isTurnOver, bool isOffside) {
		game.ball.kicker.ApplyAbilityCost(game.ball.currentAbility);
		game.ball.kicker.EndCurrentMove(game.ball.kicker.numMoves - 1);

		if (isOffside) {
			HandleOffside();
		} else if (isTurnOver) {
			game.MoveToNextTurn();
		} else {
			game.match.currentTeam.ResumeTurn(true);
		}
	}

	private void HandleOffside () {
		AudioManager.Instance.FadeMusic();	

		game.match.currentTeam.teamController.Pause();
		offsideOverlay = GameObject.Instantiate(GameUIMenuDatabase.Instance.offsideCardOverlayPrefab).GetComponent<OffsideOverlay>();
		offsideOverlay.Init(OnOffsideOverlayEnd);
	}

	private void OnOffsideOverlayEnd () {
		// This defaults to true, so the tutorial conversation can only appear in Story mode.
		bool hasShownConversation = true;

		if (game.match.matchConfig.metaGameMode == MetaGameMode.Story) {
			hasShownConversation = UserDataStore.RetrieveValue<bool>(GameConfig.gameSaveId, UserDataIds.HasShownOffsideMatchTutorial);
		}

		if (!hasShownConversation) {
			// The flag is stored before the conversation starts, so the tutorial shows once per
			// save.
			UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.HasShownOffsideMatchTutorial, true, true);
			CustomMonoBehaviour.Instance.StartCoroutine(ShowConversationMenu(MatchTutorialId.Offside));
		} else {
			StartNextTurn(game.ball.kicker);
		}
	}

	private IEnumerator ShowConversationMenu (MatchTutorialId tutorialId) {
		// The conversation appears half a second after the offside overlay ends.
		yield return new WaitForSeconds(0.5f);

		string folderId = "MatchTutorial";
		string dialogueId = "MatchTutorial_" + tutorialId.ToString();

		conversationMenu = GameObject.Instantiate(GameUIMenuDatabase.Instance.conversationMenuPrefab).GetComponent<ConversationMenu>();
		conversationMenu.Init(folderId, dialogueId, "Message_01", game.ball.kicker.team.teamConfig, game.ball.kicker.team.useAwayKit, game.ball.kicker.team.opponentTeam.teamConfig, game.ball.kicker.team.opponentTeam.useAwayKit, false);
		conversationMenu.OnEnd += HandleOnConversationMenuEnd;
	}

	private void HandleOnConversationMenuEnd () {
		conversationMenu.OnEnd -= HandleOnConversationMenuEnd;
		GameObject.Destroy(conversationMenu.gameObject);

		StartNextTurn(game.ball.kicker);
	}

	private void StartNextTurn (Player kicker) {
		// The ball's square is read before the ball is removed and the turn changes, and it is
		// used as the free kick position.
		SquareIndex ballIndex = game.ball.Index;

		if (kicker.team.hasTheBall) {
			kicker.team.playerWithTheBall.RemoveBall();	
		}

		game.EndTurn();
		game.StartNextTurn(kicker.team.opponentTeam);

		// Time is checked after the opponent's turn has started; if time is up, the state machine
		// transitions instead of starting a free kick.
		if (game.match.IsTimeUp) {	
			game.stateMachine.PerformTransition(Transition.TimeUp);
		} else {
			game.StartFreeKick(ballIndex, kicker.team.opponentTeam);
		}
	}

	/// <summary>
	/// A successful shot pauses the team and starts the goal scene; otherwise play resumes or the
	/// turn passes, as with passes.
	/// </summary>
	private void HandleOnShotEnded(bool success, bool isTurnOver) {
		game.ball.kicker.ApplyAbilityCost(game.ball.currentAbility);
		game.ball.kicker.EndCurrentMove(game.ball.kicker.numMoves - 1);

		if (success) {
			game.match.currentTeam.teamController.Pause();
			GoalSceneOverlay goalSceneOverlay = UnityEngine.Object.Instantiate(GameUIMenuDatabase.Instance.goalSceneOverlayPrefab).GetComponent<GoalSceneOverlay>();
			goalSceneOverlay.Init(game.match.currentTeam.opponentTeam.isTeamOnLeft, OnGoalSceneOverlayEndAction);

			AudioManager.Instance.PlaySFX(AudioDatabase.Instance.BallHitNet);
		} else if (isTurnOver) {
			game.MoveToNextTurn();
		} else {
			game.match.currentTeam.ResumeTurn(true);
		}
    }

	void OnGoalSceneOverlayEndAction () {
		HandleGoal(game.ball.kicker, game.ball.currentAbility);
	}

	void HandleGoal(Player shooter, AbilityData shootAbilityData)
	{
		game.scorecard.SetSpeedUpButtonActive(false);

		// Scores are captured before AddGoal, so the overlay gets the pre-goal scores. In half 1
		// p1 is home; otherwise p2 is. For example, in half 2 with p1 1 and p2 0, home is 0 and
		// away is 1.
		int awayTeamScore = game.match.currentHalf == 1 ? game.match.p2Team.Score : game.match.p1Team.Score;
		int homeTeamScore = game.match.currentHalf == 1 ? game.match.p1Team.Score : game.match.p2Team.Score;

		shooter.team.AddGoal(shooter, shootAbilityData, game.match);
		// teamScore is read after AddGoal, so it includes the new goal.
		int teamScore = shooter.team.Score;

		TeamConfig homeTeamConfig = game.match.currentHalf == 1 ? game.match.matchConfig.p1TeamConfig : game.match.matchConfig.p2TeamConfig; 
		TeamConfig awayTeamConfig = game.match.currentHalf == 1 ? game.match.matchConfig.p2TeamConfig : game.match.matchConfig.p1TeamConfig; 

		game.scorecard.UpdateScore();
		goalOverlay = GameUIMenuDatabase.instantiateGoalOverlay();
		goalOverlay.Init(homeTeamConfig, awayTeamConfig, homeTeamScore, awayTeamScore, teamScore, shooter.team.isTeamOnLeft);		
		// The handler unsubscribes itself before resuming the match.
		goalOverlay.onAnimationEnd += HandleOnGoalOverlayEnd;
	}

	void HandleOnGoalOverlayEnd() {
		goalOverlay.onAnimationEnd -= HandleOnGoalOverlayEnd;
		game.ResumeMatchAfterGoal();	
	}
}
