/*
 * Runs one AI turn. It starts a background job that builds and scores candidate actions, then
 * polls the job each frame from a coroutine. When the job finishes, or after 30 seconds, it picks
 * one of the best-scoring actions at random and executes it after a short delay, or ends the turn.
 * Between turns it keeps whether the last turn had no actions and who passed to whom last, which
 * the next job reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIMoveExecuter
{
	private const float AIMaxThinkTime = 30f;

	public TeamAIController aiController { get; private set; }
	public Game game { get; private set; }
	public Team team { get; private set; }
	public Board board { get; private set; }

	private AIMoveExecuterJob executerJob;

	/// <summary>
	/// Static, so all executers share it; each job run replaces it with fresh state for its team.
	/// </summary>
	public static AIActionGenerationStateData actionGenerationStateData;
	public bool hasSkippedTurn;
	private int numActions;
	public AIActionPassData lastActionPassData;

	public AIMoveExecuter(TeamAIController aiController, Game game, Board board, Team team)
	{
		this.aiController = aiController;
		this.game = game;
		this.board = board;
		this.team = team;

		// Subscribes in the constructor so it can count actions per user turn for hasSkippedTurn.
		MessageBus.instance.UserTurnEnded += HandleOnUserTurnEnded;
	}

	public void ExecuteMove()
	{
		executerJob = new AIMoveExecuterJob (this);
		executerJob.Start ();

		Singleton<CustomMonoBehaviour>.Instance.StartCoroutine (ExecuteMoveCoroutine ());
	}

	private IEnumerator ExecuteMoveCoroutine()
	{
		float startTime = Time.time;
		game.scorecard.SetAIThinkHandlerActive (true);

		// On timeout the loop breaks and whatever list the job has assigned so far is used.
		while (!executerJob.IsDone) 
		{
			executerJob.Update ();

			float currentTime = Time.time - startTime;
			if (currentTime > AIMaxThinkTime) 
			{
				Debug.Log ("AI took too long to think of a move: "+currentTime);
				break;
			}

			yield return null;
		}

		game.scorecard.SetAIThinkHandlerActive (false);

		if (executerJob.aiMoveList.Count > 0) 
		{
			ExecuteMoveFromList (executerJob.aiMoveList);
		} 
		else 
		{
			aiController.EndTurn();
		}

		yield break;
	}

	private void ExecuteMoveFromList(List<AIAction> aiMoveList)
	{	
		// Sorts by score, descending, so index 0 holds the highest score.
		aiMoveList.Sort((AIAction m1, AIAction m2) => m2.score.CompareTo(m1.score));

		float maxScore = aiMoveList[0].score;
		// If even the best score is 0 or below, nothing is executed and the turn ends.
		if (maxScore > 0) 
		{
			// Keeps only actions tied with the top score and picks one at random, e.g. three
			// actions at 12 give each a one-in-three chance.
			List<AIAction> filteredMoveList = new List<AIAction>(aiMoveList.Where(m => m.score >= maxScore));
			int count = filteredMoveList.Count;	
			int rand = Random.Range(0, count);

			AIAction action = filteredMoveList[rand];
			numActions += 1;
			hasSkippedTurn = false;

			if (action is PassAction) 
			{
				PassAction passAction = action as PassAction;
				// Records the passer and receiver ids; any other action clears this, so only a
				// pass made as the latest action is passed on.
				lastActionPassData = new AIActionPassData ()
				{
					passerId = passAction.passer.playerConfig.id,
					receiverId = passAction.receiver.playerConfig.id
				};
			} 
			else 
			{
				lastActionPassData = null;
			}

			Singleton<CustomMonoBehaviour>.Instance.StartCoroutine (ExecuteAction (action));
		} 
		else 
		{
			aiController.EndTurn();
		}
	}

	private IEnumerator ExecuteAction(AIAction action)
	{
		yield return new WaitForSeconds (0.25f);
		Debug.Log ("-------- EXECUTE MOVE --------");
		action.PrintDebug ();
		action.Execute (aiController);
		Debug.Log ("------------------------------");
	}

	private void HandleOnUserTurnEnded()
	{
		if (game.match.currentTeam == team) 
		{
			// Marks the turn as skipped when no action was executed since the last reset, then
			// restarts the count.
			hasSkippedTurn = numActions == 0;
			numActions = 0;
		}
	}

	private void PrintActionList(List<AIAction> aiMoveList)
	{
	}
}
