/*
 * Pairs a player with an ability and their TP values. The ability counts as learned once the
 * player's TP reaches the ability's; for example, 5 against 5 is learned, while 4 against 5 is
 * not.
 */
using UnityEngine;

public class UserPlayerAbility {

	public string playerId;
	public string abilityId;
	public int playerTp;
	public int abilityTp;

	public UserPlayerAbility (string playerId, string abilityId, int playerTp, int abilityTp ) {
		this.playerId = playerId;
		this.abilityId = abilityId;
		this.playerTp = playerTp;
		this.abilityTp = abilityTp;
	}

	public bool IsLearned {
		get {
			return playerTp >= abilityTp;
		}
	}

}
