/*
 * Teleports one player and runs a callback once that player's teleport ends. TeleportTo stores the
 * callback and starts the teleport. It then subscribes to the player's end event, and the handler
 * unsubscribes before invoking the callback, so each subscription fires the callback only once.
 * The camera follows the target square in auto mode or for AI teams.
 */
using System;
using UnityEngine;

public class TeleportController {

	GameCamera gameCamera = null;
	Player teleportPlayer = null;
	AutoTackleExecuter gameDirector = null;

	public TeleportController (GameCamera gameCamera, Player movePlayer, PlayerActionMenu actionMenu, Board board ) {
		this.gameCamera = gameCamera;
		this.teleportPlayer = movePlayer;
	}

	/// <summary>
	/// Holds only the most recent callback, because TeleportTo assigns it rather than adding to it.
	/// </summary>
	private event Action OnTeleportEndAction;

	public void TeleportTo (AbilityData abilityData, SquareIndex squareIndex, bool useSPAndAP, Action action) {
		this.OnTeleportEndAction = action;
		this.teleportPlayer.Teleport (squareIndex, useSPAndAP);
		this.teleportPlayer.OnTeleportEnded += OnCurrentPlayerTeleportEnded;

		if (this.gameCamera.IsAuto || this.teleportPlayer.team.isAI ) {
			this.gameCamera.MoveToIndex (squareIndex);
		}
	}

	void OnCurrentPlayerTeleportEnded () {
		this.teleportPlayer.OnTeleportEnded -= OnCurrentPlayerTeleportEnded;

		if (this.OnTeleportEndAction != null) {
			this.OnTeleportEndAction ();
		}
	}
}
