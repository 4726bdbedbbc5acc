/*
 * Assembles a player's runtime state from static databases: the config, plus a PlayerCondition
 * built from condition data, an ability dictionary and the equipped item ids. The ability
 * dictionary of lists starts with one entry per base ability, then gains the player's own
 * abilities grouped by type, each created with zero TP values. UserCaptain builds a fixed default
 * user captain.
 */
using System.Collections.Generic;
using System.Linq;

public class PlayersStore {

    #region GET-SET

    public static PlayerConfig RetrievePlayerConfig(string playerId) {
        PlayerConfig playerConfig = PlayerConfigDatabase.RetrievePlayerConfig(playerId);
        
        // The condition is attached to the config object returned by the database, replacing any
        // condition it held.
        playerConfig.playerCondition = RetrievePlayerCondition(playerConfig);
        return playerConfig;
    }

    public static PlayerCondition RetrievePlayerCondition(PlayerConfig playerConfig) {
        PlayerConditionData playerConditionData = PlayerConditionDatabase.RetrievePlayerConditionDataById(playerConfig.id);
        Dictionary<string, List<UserPlayerAbility>> abilities = RetrievePlayerAbilities(playerConfig.id);
        PlayerCondition playerCondition = new PlayerCondition(playerConfig, playerConditionData, abilities, false);

        List<string> playerItemIdList = PlayerItemDatabase.RetrievePlayerItemIdList(playerConfig.id);
        playerCondition.UpdateEquippedItems(playerItemIdList);
        return playerCondition;
    }

    private static Dictionary<string, List<UserPlayerAbility>> RetrievePlayerAbilities(string playerId) {
        Dictionary<string, List<UserPlayerAbility>> abilities = RetrieveBasePlayerAbilitiesDictionary(playerId);

        List<string> playerAbilityIdList = PlayerAbilityDatabase.RetrievePlayerAbilityIdList(playerId);

        foreach (string playerAbilityId in playerAbilityIdList) {
            AbilityData abilityData = AbilityDatabase.RetrieveAbilityData(playerAbilityId);
            AddPlayerAbilityToDictionary(playerId, abilityData, abilities);
        }
        return abilities;
    }

    /// <summary>
    /// A type seen for the first time gets a new list. Otherwise the ability is added only if no
    /// entry in that list has the same ability id, so repeats are ignored.
    /// </summary>
    private static void AddPlayerAbilityToDictionary(string playerId, AbilityData abilityData, Dictionary<string, List<UserPlayerAbility>> abilities) {
        UserPlayerAbility userPlayerAbility = new UserPlayerAbility(playerId, abilityData.id, 0, 0);
        if (abilities.ContainsKey(abilityData.type) == false) {
            abilities.Add(abilityData.type, new List<UserPlayerAbility>() { userPlayerAbility });
        } else if (abilities[abilityData.type].Select(ab => ab.abilityId).Contains(abilityData.id) == false) {
            abilities[abilityData.type].Add(userPlayerAbility);
        }
    }

    /// <summary>
    /// Same merge as RetrievePlayerAbilities, but over every ability in the database.
    /// </summary>
    private static void AddAllAbilities(string playerId, Dictionary<string, List<UserPlayerAbility>> abilities) {
        List<AbilityData> abilityDataList = AbilityDatabase.RetrieveAbilityDataList();
        foreach (AbilityData abilityData in abilityDataList) {
            AddPlayerAbilityToDictionary(playerId, abilityData, abilities);
        }
    }

    /// <summary>
    /// Each base ability id becomes its own key with a one-entry list. A repeated id in
    /// BaseAbilitiesIdList would make Add throw.
    /// </summary>
    public static Dictionary<string, List<UserPlayerAbility>> RetrieveBasePlayerAbilitiesDictionary(string playerId) {
        Dictionary<string, List<UserPlayerAbility>> abilities = new Dictionary<string, List<UserPlayerAbility>>();

        for (int i = 0; i < AbilityType.BaseAbilitiesIdList.Count; i++) {
            string abilityId = AbilityType.BaseAbilitiesIdList[i];
            UserPlayerAbility userPlayerAbility = new UserPlayerAbility(playerId, abilityId, 0, 0);
            abilities.Add(abilityId, new List<UserPlayerAbility>() { userPlayerAbility });
        }
        return abilities;
    }

    /// <summary>
    /// Returns a new PlayerConfig on every read, using the first skin colour, hair id and face id
    /// from their lists.
    /// </summary>
    public static PlayerConfig UserCaptain {
        get {
            PlayerConfig player = new PlayerConfig("Yukio", "Shinozuka", "ゆきお", "しのずか");
            player.skinColor = ColorPalette.SkinColorList[0];
            player.hairColor = ColorPalette.hexToColor("202020");
            player.hairId = HairId.HairIdList[0];
            player.faceId = FaceId.FaceIdList[0];
            return player;
        }
    }
    #endregion
}
