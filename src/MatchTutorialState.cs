/*
 * On entry, waits half a second and shows the tutorial conversation chosen by tutoToLoadId. When
 * the conversation ends, it destroys the menu and calls game.EndMatchTutorial.
 */
using System.Collections;
using UnityEngine;

public class MatchTutorialState : FSMState {
	
	private Game game;
	private ConversationMenu conversationMenu;

	/// <summary>
	/// This is read when the coroutine resumes after the delay, so it must be set by then.
	/// </summary>
	public MatchTutorialId tutoToLoadId;

	public MatchTutorialState (StateId stateId, FSMStateMachine stateMachine, Game game) : base(stateId, stateMachine) {
		this.game = game;
	}

	public override void DoBeforeEntering () {
		CustomMonoBehaviour.Instance.StartCoroutine(ShowConversationMenu());
	}

	public override void Reason (GameObject player, GameObject npc) {
	}

	public override void Act (GameObject player, GameObject npc) {
	}

	private IEnumerator ShowConversationMenu () {
		yield return new WaitForSeconds(0.5f);

		string folderId = "MatchTutorial";
		string dialogueId = "MatchTutorial_" + tutoToLoadId.ToString();

		conversationMenu = GameObject.Instantiate(GameUIMenuDatabase.Instance.conversationMenuPrefab).GetComponent<ConversationMenu>();
		conversationMenu.Init(folderId, dialogueId, "User_01", game.match.p1Team.teamConfig, game.match.p1Team.useAwayKit, game.match.p2Team.teamConfig, game.match.p2Team.useAwayKit, false);
		conversationMenu.OnEnd += HandleOnConversationMenuEnd;
	}

	private void HandleOnConversationMenuEnd () {
		// The handler unsubscribes before destroying the menu, so it runs once per conversation.
		conversationMenu.OnEnd -= HandleOnConversationMenuEnd;
		GameObject.Destroy(conversationMenu.gameObject);

		game.EndMatchTutorial();
	}
}
