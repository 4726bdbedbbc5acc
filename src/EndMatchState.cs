/*
 * Runs the end-of-match flow as soon as the state is entered; nothing happens per frame. It first
 * calls game.EndMatch, then branches on the meta game mode. Tournament and League record the final
 * score in their current data, check whether the competition has ended, store that data and load
 * "Main". Any other non-Story mode loads "Main" directly. Story mode runs a chain of UI callbacks
 * (conversation, achievement on a win, experience overlays, side objectives on a win, then
 * saving), and the fields below carry state between those steps.
 */
using System.Collections.Generic;
using Norvatec.Managers;
using UnityEngine;

public class EndMatchState : FSMState {
	
	private Game game;
	private ConversationMenu conversationMenu;
	private MatchOutcomeExperienceOverlay matchOutcomeExperienceOverlay;
	private MatchOutcomeSideObjectivesOverlay matchOutcomeSideObjectivesOverlay;

	private TeamConfig teamConfig;
	/// <summary>
	/// Queue of players still waiting for an experience overlay. It is filled in
	/// ShowStoryMatchOutcome and drained by up to nine per overlay.
	/// </summary>
	private List<PlayerConfig> playersWithMatchExp;

	public EndMatchState (StateId stateId, FSMStateMachine stateMachine, Game game) : base(stateId, stateMachine) {
		this.game = game;
	}

	public override void DoBeforeEntering () {
		EndMatch();
	}

	public override void Reason (GameObject player, GameObject npc) {
	}

	public override void Act (GameObject player, GameObject npc) {
	}

	private void EndMatch () {
		game.EndMatch();

		if (game.match.matchConfig.metaGameMode == MetaGameMode.Story) {
			ShowConversationMenu();

			// The analytics payload carries the match id and whether player one won.
			var analyticsEventData = new Dictionary<string, object>()
			{
				{"MatchId", game.match.matchConfig.id},
				{"HasP1Won", game.match.HasP1Won}
			};
			AnalyticsManager.Send(AnalyticsEventId.EndStoryMatch, analyticsEventData);
		} else {
			if (game.match.matchConfig.metaGameMode == MetaGameMode.Tournament) {
				game.match.matchConfig.currentTournamentData.EndCurrentMatch(game.match.p1Team.Score, game.match.p2Team.Score);
				// CheckForEnd runs after EndCurrentMatch so that it sees this match's result
				// before the data is stored.
				game.match.matchConfig.currentTournamentData.CheckForEnd();

				TournamentDataManager.Instance.StoreTournamentData(game.match.matchConfig.currentTournamentData);
				App.Instance.LoadScene("Main");
			} else if (game.match.matchConfig.metaGameMode == MetaGameMode.League) {
				game.match.matchConfig.currentLeagueData.EndCurrentMatch(game.match.p1Team.Score, game.match.p2Team.Score);
				game.match.matchConfig.currentLeagueData.CheckForEnd();

				LeagueDataManager.Instance.StoreLeagueData(game.match.matchConfig.currentLeagueData);
				App.Instance.LoadScene("Main");
			} else {
				App.Instance.LoadScene("Main");
			}
		}
	}

	private void ShowConversationMenu () {
		// The folder id is "MatchWin" or "MatchLose", and the dialogue id appends the match id,
		// e.g. "MatchWin_" followed by the id.
		string result = "Match" + (game.match.HasP1Won ? "Win" : "Lose");
		string folderId = result;
		string dialogueId = result + "_" + game.match.matchConfig.id;

		conversationMenu = GameObject.Instantiate(GameUIMenuDatabase.Instance.conversationMenuPrefab).GetComponent<ConversationMenu>();
		conversationMenu.Init(folderId, dialogueId, "Message_01", game.match.p1Team.teamConfig, game.match.p1Team.useAwayKit, game.match.p2Team.teamConfig, game.match.p2Team.useAwayKit, true);
		// The OnEnd handler continues the Story chain and removes itself before destroying the
		// menu.
		conversationMenu.OnEnd += HandleOnConversationEnd;
	}

	private void HandleOnConversationEnd () {
		conversationMenu.OnEnd -= HandleOnConversationEnd;
		GameObject.Destroy(conversationMenu.gameObject);

		ShowStoryMatchOutcome();
	}

	private void ShowStoryMatchOutcome () {
		MatchData matchData = MatchDatabase.RetrieveMatchData(game.match.matchConfig.id);

		if (game.match.HasP1Won) {
			// The achievement is picked by this match's index in the match database, so the
			// achievement list is expected to line up with match order.
			AchievementData achievementData = AchievementDatabase.MatchAchievementIdList[matchData.index];
			PlatformManager.Instance.UnlockAchievement(achievementData);
		}

		// Match experience is calculated before the players are retrieved, since the retrieval
		// depends on that result.
		game.match.p1Team.CalculatePlayerListMatchExp();
		teamConfig = game.match.p1Team.teamConfig;
		playersWithMatchExp = game.match.p1Team.RetrievePlayersWithMatchExpAndTp();

		ShowOutcomeExperienceOverlay();
	}

	private void ShowOutcomeExperienceOverlay () {
		// The clamp yields the smaller of 9 and the player count. For example, 12 players give a
		// first overlay of 9 and a second of 3, after which the list is empty.
		int numPlayers = Mathf.Clamp(9, 0, playersWithMatchExp.Count);
		List<PlayerConfig> playersToShow = playersWithMatchExp.GetRange(0, numPlayers);
		// Shown players are removed so OnOutcomeExperienceContinue can tell whether another batch
		// remains.
		playersWithMatchExp.RemoveRange(0, numPlayers);

		if (playersToShow.Count > 0) {
			matchOutcomeExperienceOverlay = GameObject.Instantiate(GameUIMenuDatabase.Instance.matchOutcomeExperienceOverlayPrefab).GetComponent<MatchOutcomeExperienceOverlay>();
			matchOutcomeExperienceOverlay.Init (teamConfig, playersToShow, OnOutcomeExperienceContinue);
		} else {
			ShowOutcomeMatchObjectivesOverlay ();
		}
	}

	private void OnOutcomeExperienceContinue () {
		GameObject.Destroy(matchOutcomeExperienceOverlay.gameObject);

		// Each overlay's continue callback either shows the next batch or moves on to side
		// objectives.
		if (playersWithMatchExp.Count > 0) {
			ShowOutcomeExperienceOverlay ();	
		} else {
			ShowOutcomeMatchObjectivesOverlay ();	
		}
	}

	private void ShowOutcomeMatchObjectivesOverlay () {
		// The side objectives overlay appears only after a win; a loss goes straight to saving.
		if (game.match.HasP1Won) {
			matchOutcomeSideObjectivesOverlay = GameObject.Instantiate(GameUIMenuDatabase.Instance.matchOutcomeSideObjectivesOverlayPrefab).GetComponent<MatchOutcomeSideObjectivesOverlay>();
			matchOutcomeSideObjectivesOverlay.Init(game.match, OnOutcomeSideObjectivesContinue);
		} else {
			StoreMatchAndLoadMenuScene();
		}
	}

	private void OnOutcomeSideObjectivesContinue () {
		GameObject.Destroy(matchOutcomeSideObjectivesOverlay.gameObject);
		StoreMatchAndLoadMenuScene();
	}

	private void StoreMatchAndLoadMenuScene () {
		if (game.match.HasP1Won) {
			List <MatchData> matchDataList = MatchDatabase.RetrieveMatchDataList();
			MatchData currentMatchData = MatchDatabase.RetrieveMatchData(game.match.matchConfig.id);

			// The next match is unlocked unless this is the last one. For example, index 4 in a
			// list of 5 has no successor, so nothing is stored.
			if (currentMatchData.index < matchDataList.Count - 1) {
				string nextMatchId = matchDataList[currentMatchData.index + 1].id;
				MatchData nextMatchData = MatchDatabase.RetrieveMatchData(nextMatchId);

				UserDataStore.StoreMatchData(GameConfig.gameSaveId, nextMatchData);

				// When the next match belongs to a different tournament, a player data list is
				// created for that tournament.
				if (currentMatchData.tournamentId != nextMatchData.tournamentId) {
					UserDataStore.CreatePlayerDataListForTournament(GameConfig.gameSaveId, nextMatchData.tournamentId);
				}
			}

			UserMatchData userMatchData = UserDataStore.RetrieveUserMatchById (GameConfig.gameSaveId, game.match.matchConfig.id);
			List<SideQuestData> sideQuests = SideQuestDatabase.RetrieveSideQuestDataList(game.match.matchConfig.id);

			for (int i = 0; (i < sideQuests.Count); i++) {
				SideQuestData sideQuestData = sideQuests [i];

				// Rewards are paid only for side quests completed in this match whose saved flag,
				// read at the same index i, is still false. Replaying a match therefore pays
				// nothing twice.
				if (game.match.HasCompletedSideObjective(sideQuestData) && (!userMatchData.sideQuestComplete[i])) {
					UserDataStore.AddUserItemCount(GameConfig.gameSaveId, sideQuestData.itemId1, sideQuestData.itemCount1);
					UserDataStore.AddUserItemCount(GameConfig.gameSaveId, sideQuestData.itemId2, sideQuestData.itemCount2);
				}
			}
			// Match data is updated after the reward loop, because the loop must read the flags as
			// they were before this match.
			UserDataStore.UpdateMatchData(GameConfig.gameSaveId, game.match.RetrieveUserMatchData(userMatchData, sideQuests));
		}

		// Experience and TP are stored on both wins and losses.
		UserDataStore.UpdatePlayerListExp(GameConfig.gameSaveId, game.match.p1Team.playerConfigList);
		PlayerAbilityStore.UpdatePlayerListTP(GameConfig.gameSaveId, game.match.p1Team.playerConfigList);

		// Both stores are saved before the scene change.
		UserDataStore.Save(GameConfig.gameSaveId);
		PlayerAbilityStore.Save(GameConfig.gameSaveId);

		App.Instance.LoadScene("Main");
	}
}
