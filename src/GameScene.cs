/*
 * Base scene component that exposes the match, scorecard, action menu and camera to other game
 * code.
 */
using UnityEngine;

public abstract class GameScene : MonoBehaviour {

	public Match match {
		get;
		protected set;
	}

	public abstract ScorecardBase scorecardBase { get; }

	public PlayerActionMenu actionMenu {
		get;
		protected set;
	}

	public GameCamera gameCamera;
}
