/*
 * Adds a match's TP to the abilities reached through players' equipped items, and reads per-save
 * ability progress, all through GameDataManager. Save is a separate call that persists the save.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAbilityStore : MonoBehaviour {
    public PlayerAbilityStore() {

    }

    /// <summary>
    /// A player with no saved entry starts at 0 TP. The required TP always comes from the ability's
    /// database entry.
    /// </summary>
    public static UserPlayerAbility RetrieveUserPlayerAbility(string gameSaveId, string playerId, string abilityId) {
        PlayerAbilitySaveData playerAbilitySaveData = Singleton<GameDataManager>.Instance.RetrievePlayerAbilityData(gameSaveId, playerId, abilityId);
        if (playerAbilitySaveData != null) {
            AbilityData abilityData = AbilityDatabase.RetrieveAbilityData(abilityId);
            return new UserPlayerAbility(playerId, abilityId, playerAbilitySaveData.playerTP, abilityData.tp);
        }
        return new UserPlayerAbility(playerId, abilityId, 0, AbilityDatabase.RetrieveAbilityData(abilityId).tp);
    }

    public static void UpdatePlayerListTP(string gameSaveId, List<PlayerConfig> playerDataList) {
        for (int i = 0; i < playerDataList.Count; i++) {
            PlayerConfig playerConfig = playerDataList[i];
            UpdatePlayerTP(gameSaveId, playerConfig, playerConfig.playerCondition.equippedBoots);
            UpdatePlayerTP(gameSaveId, playerConfig, playerConfig.playerCondition.equippedGloves);
            UpdatePlayerTP(gameSaveId, playerConfig, playerConfig.playerCondition.equippedAccessory);
        }
    }

    private static void UpdatePlayerTP(string gameSaveId, PlayerConfig playerConfig, ItemData itemData) {
        // Only items whose action is ability count, and their value1 is used as the ability id.
        // Null slots are skipped.
        if (itemData != null && itemData.action == ItemActionId.ability) {
            UserPlayerAbility userPlayerAbility = RetrieveUserPlayerAbility(gameSaveId, playerConfig.id, itemData.value1);
            if (userPlayerAbility.IsLearned == false) {
                // Earned TP is capped at the ability's requirement. For example, 30 saved plus 15
                // from the match against a 40 TP ability stores 40. Abilities already learned are
                // left untouched.
                int playerTP = userPlayerAbility.playerTp + playerConfig.playerCondition.matchTp;
                playerTP = Mathf.Clamp(playerTP, 0, userPlayerAbility.abilityTp);
                Singleton<GameDataManager>.Instance.UpdatePlayerAbilityData(gameSaveId, userPlayerAbility.playerId, userPlayerAbility.abilityId, playerTP, false);
            }
        }
    }

    public static void Save(string gameSaveId) {
        Singleton<GameDataManager>.Instance.Save(gameSaveId);
    }
}
