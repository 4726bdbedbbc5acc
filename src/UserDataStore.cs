/*
 * A static facade over the GameDataManager singleton that reads and writes one save slot's user
 * data, keyed by a game save id. Scalar values are kept as strings under string ids and converted
 * on read, and a missing value is created on the spot with a default. Structured data such as
 * matches, player experience, formations, abilities and items is read from the save's collections
 * and combined with the static databases into team, player and item configurations. Most writes
 * pass forceSave as false, so persisting is left to an explicit Save call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Custom;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UserDataStore
{
    /// <summary>
    /// Every typed overload funnels into this one as a string, so the stored text decides how
    /// RetrieveValue must parse it back.
    /// </summary>
    public static void StoreValue(String gameSaveId, String id, String value, bool forceSave)
    {
        Singleton<GameDataManager>.Instance.UpdateUserData(gameSaveId, id, value, forceSave);
    }
    
    public static void StoreValue(String gameSaveId, String id, int value, bool forceSave)
    {
        StoreValue(gameSaveId, id, value.ToString(), forceSave);
    }

    public static void StoreValue(String gameSaveId, String id, float value, bool forceSave)
    {
        // Floats are written in the invariant culture so the separator matches the invariant parse
        // in RetrieveValue; for example, 1.5 is stored as "1.5" and never as "1,5".
        StoreValue(gameSaveId, id, value.ToString(CultureInfo.InvariantCulture), forceSave);
    }

    /// <summary>
    /// Unlike the other overloads, forceSave defaults to true here, and the stored "True" or
    /// "False" text is what Boolean.Parse reads back.
    /// </summary>
    public static void StoreValue(String gameSaveId, String id, bool value, bool forceSave = true)
    {
        StoreValue(gameSaveId, id, value.ToString(), forceSave);
    }

    public static T RetrieveValue<T>(String gameSaveId, String id)
    {
        return RetrieveValue<T>(gameSaveId, id, String.Empty);
    }
 
    /// <summary>
    /// Converts the raw string according to T: strings are returned as is, ints go through
    /// int.Parse, floats through the invariant culture and bools through Boolean.Parse. Text that
    /// does not parse throws FormatException. When the key is absent, the default is returned and
    /// also written back without forcing a save, so later reads find it. For any other T the result
    /// stays null, and the final cast then gives null for reference types and throws for value
    /// types.
    /// </summary>
    public static T RetrieveValue<T>(String gameSaveId, String id, String defaultValue)
    {
        var result = default(object);
 
        var value = Singleton<GameDataManager>.Instance.RetrieveUserData(gameSaveId, id);
        
        if (value != null)
        {
            if (typeof(T) == typeof(String))
            {
                result = value;
            }
            else if (typeof(T) == typeof(int))
            {
                result = int.Parse(value);
            }
            else if (typeof(T) == typeof(float))
            {
                result = float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            else if (typeof(T) == typeof(bool))
            {
                result = Boolean.Parse(value);
            }
        }
        else
        {
            // If the value does not exist yet, then add it
            
            if (typeof(T) == typeof(String))
            {
                // Only strings honour defaultValue; the int, float and bool branches below always
                // store 0, 0f or false.
                result = defaultValue;
                StoreValue(gameSaveId, id, (String)result, false);
            }
            else if (typeof(T) == typeof(int))
            {
                result = 0;
                StoreValue(gameSaveId, id, (int)result, false);
            }
            else if (typeof(T) == typeof(float))
            {
                result = 0f;
                StoreValue(gameSaveId, id, (float)result, false);
            }
            else if (typeof(T) == typeof(bool))
            {
                result = false;
                StoreValue(gameSaveId, id, (bool)result, false);
            }
        }
 
        return (T)result;
    }

    /// <summary>
    /// Japanese names live under a separate key with "_japanese" appended, so each language keeps
    /// its own edited name; for example, id "x" is read as "x_japanese" when isJapanese is true.
    /// </summary>
    public static String RetrievePlayerName(String gameSaveId, String id, bool isJapanese, String defaultName)
    {
        String japaneseSuffix = (isJapanese) ? "_japanese" : String.Empty;
        return RetrieveValue<String>(gameSaveId, id + japaneseSuffix, defaultName);
    }

    public static void StorePlayerName(String gameSaveId, String id, bool isJapanese, String name)
    {
        String japaneseSuffix = (isJapanese) ? "_japanese" : String.Empty;
        StoreValue(gameSaveId, id + japaneseSuffix, name, false);
    }

    /// <summary>
    /// Each emblem colour is stored as a hex string and converted with ColorPalette.hexToColor, and
    /// any key not yet saved is read as an empty string and stored that way.
    /// </summary>
    public static EmblemData RetrieveUserEmblemData(String gameSaveId)
    {
        return new EmblemData
        {
            teamName = UserDataStore.RetrieveValue<String>(gameSaveId, UserDataIds.teamName),
            baseId = RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemBaseId),
            baseColor = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemBaseColor)),
            topId = RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemTopId),
            topColor01 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemTopColor01)),
            topColor02 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemTopColor02)),
            centerId = RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemCenterId),
            bottomId = RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemBottomId),
            bottomColor = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamEmblemBottomColor))
        };
    }

    /// <summary>
    /// Any tournament id other than the national cup gets the world cup configuration.
    /// </summary>
    public static TeamConfig RetrieveUserTeamConfig(String gameSaveId, String tournamentId)
    {
        if (tournamentId == TournamentId.NationalCup)
        {
            return RetrieveUserNationalCupTeamConfig(gameSaveId);
        }
        else
        {
            return RetrieveUserWorldCupTeamConfig(gameSaveId);
        }
    }

    /// <summary>
    /// Starts from the database configuration for TeamId.Japan and overlays only the user-team
    /// flags, the saved world cup formation, level 0 and the global max level.
    /// </summary>
    private static TeamConfig RetrieveUserWorldCupTeamConfig(String gameSaveId)
    {
        var teamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Japan);
        teamConfig.isUserTeam = true;
        teamConfig.userTeamSaveId = gameSaveId;
        
        // The key is the tournament id directly followed by the formation id, so each tournament
        // keeps its own formation choice.
        teamConfig.formationId = RetrieveValue<String>(gameSaveId, TournamentId.WorldCup + UserDataIds.teamFormationId);
        teamConfig.level = 0;
        teamConfig.maxLevel = GameConfig.MaxLevel;
        
        return teamConfig;
    }

    /// <summary>
    /// Builds the national cup team entirely from save data, with the saved team name serving as
    /// both id and name.
    /// </summary>
    private static TeamConfig RetrieveUserNationalCupTeamConfig(String gameSaveId)
    {
        TeamConfig teamConfig = new TeamConfig();
        teamConfig.id = RetrieveValue<String>(gameSaveId, UserDataIds.teamName);
        teamConfig.name = RetrieveValue<String>(gameSaveId, UserDataIds.teamName);

        teamConfig.formationId = RetrieveValue<String>(gameSaveId, TournamentId.NationalCup + UserDataIds.teamFormationId);
        teamConfig.level = 0;
        teamConfig.maxLevel = GameConfig.MaxLevel;

        teamConfig.kitId = RetrieveValue<String>(gameSaveId, UserDataIds.teamKitId);
        teamConfig.kitColor1 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamKitColor01));
        teamConfig.kitColor2 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamKitColor02));
        teamConfig.kitColor3 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamKitColor03));

        // The away kit reads the same three keys as the home kit, so both kits get the same
        // colours.
        teamConfig.awayKitColor1 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamKitColor01));
        teamConfig.awayKitColor2 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamKitColor02));
        teamConfig.awayKitColor3 = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.teamKitColor03));

        teamConfig.isUserTeam = true;
        teamConfig.userTeamSaveId = gameSaveId;
        
        teamConfig.emblemData = RetrieveUserEmblemData(gameSaveId);

        return teamConfig;
    }

    /// <summary>
    /// The current match is the saved match with the highest index. With no saved matches, -999 is
    /// never beaten and GameConfig.firstMatchId is returned. Saved indices 0, 1 and 2 yield the id
    /// of index 2, and on a tie the first match met in iteration order is kept.
    /// </summary>
    public static String RetrieveUserCurrentMatchId(String gameSaveId)
    {
        // Retrieve max index
        var maxIndex = -999;
        var maxIndexMatchId = GameConfig.firstMatchId;
        var gameSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId];
        foreach (var item in gameSaveData.matchSaveDataDictionary)
        {
            var userMatchData = item.Value;

            var currentIndex = userMatchData.index;
            var currentMatchId = userMatchData.id;
            if (currentIndex > maxIndex)
            {
                maxIndex = currentIndex;
                maxIndexMatchId = currentMatchId;
            }
        }

        return maxIndexMatchId;
    }

    public static MatchData RetrieveUserCurrentMatchData(String gameSaveId)
    {
        var matchId = RetrieveUserCurrentMatchId(gameSaveId);
        return MatchDatabase.RetrieveMatchData(matchId);
    }

    /// <summary>
    /// Returns null when no record exists for the match id, and RetrieveNumUserStars relies on this
    /// to skip such matches.
    /// </summary>
    public static UserMatchData RetrieveUserMatchById(String gameSaveId, String matchId)
    {
        var gameSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.matchSaveDataDictionary.ContainsKey(matchId))
        {
            return gameSaveData.matchSaveDataDictionary[matchId];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A linear scan by index that logs a message and returns null when no match has that index.
    /// </summary>
    public static UserMatchData RetrieveUserMatchByIndex(String gameSaveId, int matchIndex)
    {
        var gameSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId];
        foreach (var item in gameSaveData.matchSaveDataDictionary)
        {
            var userMatchData = item.Value;

            if (userMatchData.index == matchIndex)
            {
                return userMatchData;
            }
        }

        Debug.Log("Match with index " + matchIndex + " doesn't exist.");
        return null;
    }

    /// <summary>
    /// Takes the database condition data for the player and overwrites its Exp with the saved
    /// experience, so the player id needs an experience entry in the save.
    /// </summary>
    public static PlayerConditionData RetrievePlayerConditionData(String gameSaveId, string playerId)
    {
        var playerConditionData = PlayerConditionDatabase.RetrievePlayerConditionDataById(playerId);
        playerConditionData.Exp = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId].playerExpSaveData[playerId]; 
        return playerConditionData;
    }

    /// <summary>
    /// The captain has no database entry, so names, colours, hair and face all come from save keys.
    /// The name defaults come from PlayerConfig's captain names for the current language, the face
    /// defaults to "Face_01", the position is set to FW, and the config is editable.
    /// </summary>
    private static PlayerConfig RetrieveUserCaptainPlayerConfig(String gameSaveId)
    {
        bool isJapanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";
        String firstName = RetrievePlayerName(gameSaveId, UserDataIds.captainFirstName, isJapanese, PlayerConfig.RetrieveCaptainFirstName(isJapanese));
        String lastName = RetrievePlayerName(gameSaveId, UserDataIds.captainLastName, isJapanese, PlayerConfig.RetrieveCaptainLastName(isJapanese));

        PlayerConfig playerConfig = new PlayerConfig(firstName, lastName, firstName, lastName);
        playerConfig.id = "captain";
        playerConfig.position = PositionId.FW;

        playerConfig.skinColor = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.captainSkinColor));
        playerConfig.hairColor = ColorPalette.hexToColor(RetrieveValue<String>(gameSaveId, UserDataIds.captainHairColor));
        playerConfig.hairId = RetrieveValue<String>(gameSaveId, UserDataIds.captainHairId);
        playerConfig.faceId = RetrieveValue<String>(gameSaveId, UserDataIds.captainFaceId, "Face_01");

        playerConfig.canBeEdited = true;

        return playerConfig;
    }

    /// <summary>
    /// Builds the full config of every player with saved experience and keeps only those whose
    /// formation index for this tournament is zero or more. The kept players are sorted by that
    /// index, so indices 3, 0 and 1 come out as 0, 1, 3.
    /// </summary>
    public static List<PlayerConfig> RetrieveUserPlayerDataListByTournamentId(String gameSaveId, String tournamentId)
    {
        var playerDataList = new List<PlayerConfig>();

        var playerExpSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId].playerExpSaveData;
        foreach (var item in playerExpSaveData)
        {
            var playerId = item.Key;

            PlayerConfig playerConfig = RetrievePlayerConfig(gameSaveId, item.Key);
            var formationIndex = RetrieveUserPlayerFormationIndex(gameSaveId, tournamentId, playerId);
            if (formationIndex >= 0)
            {
                playerConfig.playerCondition.formationIndex = formationIndex;
                playerDataList.Add(playerConfig);
            }
        }

        playerDataList.Sort((p1, p2) => p1.playerCondition.formationIndex.CompareTo(p2.playerCondition.formationIndex));

        return playerDataList;
    }

    /// <summary>
    /// The id "captain" selects the user-made captain. Any other id starts from PlayersStore, and
    /// when that config is editable, its names, hair, face and colours are replaced by saved values
    /// under keys of the form id + "_" + field. Each falls back to the database value, with colours
    /// round-tripped through hex. Both paths then attach a PlayerCondition built from the saved
    /// abilities and experience.
    /// </summary>
    public static PlayerConfig RetrievePlayerConfig(String gameSaveId, String playerId)
    {
        PlayerConfig playerConfig = null;

        if (playerId == "captain")
        {
            playerConfig = RetrieveUserCaptainPlayerConfig(gameSaveId);
        }
        else
        {
            playerConfig = PlayersStore.RetrievePlayerConfig(playerId);

            // Check the database for userData
            if (playerConfig.canBeEdited)
            {
                bool isJapanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";
                String firstName = RetrievePlayerName(gameSaveId, playerConfig.id + "_" + UserDataIds.FirstName, isJapanese, playerConfig.FirstName);
                String lastName = RetrievePlayerName(gameSaveId, playerConfig.id + "_" + UserDataIds.LastName, isJapanese, playerConfig.LastName);
                playerConfig.UpdateName(firstName, lastName);
                String hairColorHex = RetrieveValue<String>(gameSaveId, playerConfig.id + "_" + UserDataIds.HairColor, ColorPalette.ColorToHex(playerConfig.hairColor));
                String skinColorHex = RetrieveValue<String>(gameSaveId, playerConfig.id + "_" + UserDataIds.SkinColor, ColorPalette.ColorToHex(playerConfig.skinColor));
                playerConfig.hairId = RetrieveValue<String>(gameSaveId, playerConfig.id + "_" + UserDataIds.HairId, playerConfig.hairId);
                playerConfig.faceId = RetrieveValue<String>(gameSaveId, playerConfig.id + "_" + UserDataIds.FaceId, playerConfig.faceId);
                playerConfig.hairColor = ColorPalette.hexToColor(hairColorHex);
                playerConfig.skinColor = ColorPalette.hexToColor(skinColorHex);
            }
        }

        var playerAbilities = RetrieveUserPlayerAbilities(gameSaveId, playerConfig.id);
        var playerConditionData = RetrievePlayerConditionData(gameSaveId, playerId);
        var playerCondition = new PlayerCondition(playerConfig, playerConditionData, playerAbilities, true);

        playerConfig.playerCondition = playerCondition;

        return playerConfig;
    }

    /// <summary>
    /// Unlike RetrieveUserPlayerDataListByTournamentId, this checks only that a formation entry
    /// keyed playerId + "_" + tournamentId exists, ignores the stored index and does not sort.
    /// </summary>
    public static List<String> RetrieveUserPlayerIdListByTournamentId(String gameSaveId, String tournamentId)
    {
        var playerIdList = new List<String>();

        GameSaveData gameSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId];
        var playerExpSaveData = gameSaveData.playerExpSaveData;
        var formationSaveData = gameSaveData.formationSaveData;
        foreach (var item in playerExpSaveData)
        {
            var playerId = item.Key;

            var formationKey = playerId + "_" + tournamentId;
            if (formationSaveData.ContainsKey(formationKey))
            {
                playerIdList.Add(playerId);
            }
        }

        return playerIdList;
    }

    /// <summary>
    /// Starts from the player's base abilities and adds each saved ability record for this player
    /// whose accumulated TP has reached the ability's required TP, grouped by ability type. For
    /// example, a saved TP of 40 against a requirement of 50 is left out. Records are found by
    /// scanning every saved ability.
    /// </summary>
    public static Dictionary<String, List<UserPlayerAbility>> RetrieveUserPlayerAbilities(String gameSaveId, String playerId)
    {
        var playerAbilities = PlayersStore.RetrieveBasePlayerAbilitiesDictionary(playerId);

        var gameSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId];
        foreach (PlayerAbilitySaveData playerAbilitySaveData in gameSaveData.playerAbilitySaveData.Values)
        {
            if (playerAbilitySaveData.playerId == playerId)
            {
                var abilityData = AbilityDatabase.RetrieveAbilityData(playerAbilitySaveData.abilityId);
                var playerAbility = new UserPlayerAbility(playerId, playerAbilitySaveData.abilityId, playerAbilitySaveData.playerTP, abilityData.tp);
                
                if (playerAbilitySaveData.playerTP >= abilityData.tp)
                {
                    if (!playerAbilities.ContainsKey(abilityData.type))
                    {
                        playerAbilities.Add(abilityData.type, new List<UserPlayerAbility>());
                    }

                    playerAbilities[abilityData.type].Add(playerAbility);
                }
            }
        }

        return playerAbilities;
    }

    /// <summary>
    /// A player's position in the list becomes its stored formation index, so list order is the
    /// formation order that RetrieveUserPlayerDataListByTournamentId reads back.
    /// </summary>
    public static void StoreUserTeamFormationData(String gameSaveId, string tournamentId, List<PlayerConfig> playerDataList)
    {
        for (var i = 0; i < playerDataList.Count; i++)
        {
            var playerId = playerDataList[i].id;
            Singleton<GameDataManager>.Instance.UpdateFormationData(gameSaveId, playerId, tournamentId, i, false);
        }
    }

    /// <summary>
    /// New experience is the stored base plus the experience earned this match, so 300 plus 45
    /// stores 345, without forcing a save.
    /// </summary>
    public static void UpdatePlayerListExp(String gameSaveId, List<PlayerConfig> playerConfigList)
    {
        foreach (var playerConfig in playerConfigList)
        {
            var newExp = playerConfig.playerCondition.playerConditionData.Exp + playerConfig.playerCondition.matchExp;
            Singleton<GameDataManager>.Instance.UpdatePlayerExpData(gameSaveId, playerConfig.id, newExp, false);
        }
    }

    public static int RetrieveUserPlayerFormationIndex(String gameSaveId, String tournamentId, String playerId)
    {
        return Singleton<GameDataManager>.Instance.RetrieveFormationData(gameSaveId, playerId, tournamentId);
    }

    public static void UpdateMatchData(String gameSaveId, UserMatchData userMatchData)
    {
        Singleton<GameDataManager>.Instance.UpdateUserMatchData(gameSaveId, userMatchData, false);
    }

    /// <summary>
    /// Adds a fresh record only for a new match id, so an existing record with scores and side
    /// quests is kept. The change is made in memory, with no save call here.
    /// </summary>
    public static void StoreMatchData(String gameSaveId, MatchData matchData)
    {
        var matchSaveDataDictionary = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId].matchSaveDataDictionary;
        if (!matchSaveDataDictionary.ContainsKey(matchData.id))
        {
            matchSaveDataDictionary.Add(matchData.id, new UserMatchData(matchData.id, matchData.index));
        }
    }

    /// <summary>
    /// Returns one ItemData per item key in the save, whatever count is stored for it.
    /// </summary>
    public static List<ItemData> RetrieveItemDataList(String gameSaveId)
    {
        List<ItemData> itemDataList = new List<ItemData>();
        
        var itemSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId].itemSaveData;
        foreach (KeyValuePair<String, int> item in itemSaveData)
        {
            var itemData = ItemDatabase.RetrieveItemData(item.Key);
            itemDataList.Add(itemData);
        }

        return itemDataList;
    }

    /// <summary>
    /// Returns items of the given type with their owned and in-use counts. Items with copies left
    /// unused come first, and items whose count equals their in-use count go last, each group in
    /// save order. Owning 2 with 1 in use lands in the first group, while owning 1 with 1 in use,
    /// or 0 with 0 in use, lands in the last.
    /// </summary>
    public static List<UserItemEquipData> RetrieveItemDataListByType(String gameSaveId, String type)
    {
        List<UserItemEquipData> itemDataList = new List<UserItemEquipData>();
        List<UserItemEquipData> fullItemList = new List<UserItemEquipData>();

        var userItemDataList = RetrieveItemDataList(gameSaveId);
        for (var i = 0; i < userItemDataList.Count; i++)
        {
            var itemData = userItemDataList[i];

            if (itemData.type == type)
            {
                UserItemEquipData userItemData = new UserItemEquipData();
                userItemData.itemData = itemData;
                userItemData.count = RetrieveUserItemCount(gameSaveId, itemData.id);
                userItemData.inUseCount = RetrieveInUseItemCount(gameSaveId, itemData.id);

                if (userItemData.count == userItemData.inUseCount)
                {
                    fullItemList.Add(userItemData);
                }
                else
                {
                    itemDataList.Add(userItemData);
                }
            }
        }
            

        itemDataList.AddRange(fullItemList);
        return itemDataList;
    }

    public static void Save(string gameSaveId)
    {
        Singleton<GameDataManager>.Instance.Save(gameSaveId);
    }

    public static bool isItemAvailable(String gameSaveId, String itemId)
    {
        return true;
    }

    /// <summary>
    /// An item missing from the save counts as 0, so callers need not check for the key first.
    /// </summary>
    public static int RetrieveUserItemCount(String gameSaveId, String itemId)
    {
        GameSaveData gameSaveData = Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.itemSaveData.ContainsKey(itemId))
        {
            return gameSaveData.itemSaveData[itemId];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Counts the entries in the player item data whose value is this item id.
    /// </summary>
    public static int RetrieveInUseItemCount(String gameSaveId, String itemId)
    {
        var count = 0;
        foreach (var item in Singleton<GameDataManager>.Instance.gameSaveDataDictionary[gameSaveId].playerItemSaveData)
        {
            var itemName = item.Value;

            if (itemName == itemId)
            {
                count++;
            }
        }

        return count;
    }

    public static void SetUserItemCount(String gameSaveId, String itemId, int itemCount)
    {
        Singleton<GameDataManager>.Instance.UpdateUserItemData(gameSaveId, itemId, itemCount, false);
    }

    /// <summary>
    /// The id "none" is skipped. Otherwise the count is read, increased by itemCount and written
    /// back without a save, so 2 plus 3 stores 5.
    /// </summary>
    public static void AddUserItemCount(String gameSaveId, String itemId, int itemCount)
    {
        if (itemId != "none")
        {
            var currentItemCount = RetrieveUserItemCount(gameSaveId, itemId);
            currentItemCount += itemCount;
            SetUserItemCount(gameSaveId, itemId, currentItemCount);
        }
    }

    /// <summary>
    /// Counts one star per completed side quest across the given matches, and matches without a
    /// saved record add nothing. Flags [true, false, true] and [true, true, true] give 5.
    /// </summary>
    public static int RetrieveNumUserStars(String gameSaveId, List<MatchData> matchDataList)
    {
        var count = 0;

        for (var i = 0; i < matchDataList.Count; i++)
        {
            var matchData = matchDataList[i];
            var userMatchData = UserDataStore.RetrieveUserMatchById(gameSaveId, matchData.id);
            if (userMatchData != null)
            {
                for (var j = 0; j < userMatchData.sideQuestComplete.Length; j++)
                {
                    if (userMatchData.sideQuestComplete[j])
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Seeds a tournament: each player listed for it first gets experience for the tournament's
    /// base level and its database abilities, then its listed formation index.
    /// </summary>
    public static void CreatePlayerDataListForTournament(String gameSaveId, String tournamentId)
    {
        List<UserPlayerData> userPlayerDataList = UserPlayerDatabase.RetrieveUserPlayerDataListByTournament(tournamentId);

        var playerLevel = (tournamentId == TournamentId.NationalCup) ? GameConfig.NationalCupPlayerBaseLevel : GameConfig.WorldCupPlayerBaseLevel;

        CreateUserPlayerDataList(gameSaveId, userPlayerDataList, playerLevel);
        CreateUserPlayerFormationData(gameSaveId, tournamentId, userPlayerDataList);
    }

    private static void CreateUserPlayerDataList(string gameSaveId, List<UserPlayerData> userPlayerDataList, int playerLevel)
    {
        for (int i = 0; i < userPlayerDataList.Count; i++)
        {
            UserPlayerData userPlayerData = userPlayerDataList[i];
            StoreUserPlayerCondition(gameSaveId, userPlayerData.playerId, playerLevel);
        }
    }

    public static void CreateUserPlayerFormationData(string gameSaveId, string tournamentId, List<UserPlayerData> userPlayerDataList)
    {
        for (int i = 0; i < userPlayerDataList.Count; i++)
        {
            UserPlayerData userPlayerData = userPlayerDataList[i];
            StoreUserFormationData(gameSaveId, userPlayerData.playerId, userPlayerData.formationIndex, tournamentId);
        }
    }

    /// <summary>
    /// Experience is (level - 1) times LevelUpExp, so level 1 starts at 0 and level 3 at twice
    /// LevelUpExp. Each database ability is stored with TP equal to its requirement, which passes
    /// the unlock test in RetrieveUserPlayerAbilities.
    /// </summary>
    private static void StoreUserPlayerCondition(String gameSaveId, String playerId, int playerLevel)
    {
        var playerExp = (playerLevel - 1) * GameConfig.LevelUpExp;
        Singleton<GameDataManager>.Instance.UpdatePlayerExpData(gameSaveId, playerId, playerExp, false);

        var playerAbilityIdList = PlayerAbilityDatabase.RetrievePlayerAbilityIdList(playerId);
        foreach (var abilityId in playerAbilityIdList)
        {
            AbilityData abilityData = AbilityDatabase.RetrieveAbilityData(abilityId);
            StoreUserPlayerAbilityData(gameSaveId, playerId, abilityData.id, abilityData.tp);
        }
    }

    private static void StoreUserFormationData(String gameSaveId, String playerId, int playerIndex, string tournamentId)
    {
        Singleton<GameDataManager>.Instance.UpdateFormationData(gameSaveId, playerId, tournamentId, playerIndex, false);
    }

    public static void StoreUserPlayerAbilityData(String gameSaveId, String playerId, String abilityId, int playerTp)
    {
        Singleton<GameDataManager>.Instance.UpdatePlayerAbilityData(gameSaveId, playerId, abilityId, playerTp, false);
    }

    /// <summary>
    /// Splits the message on spaces, commas, semicolons, full stops and the Japanese comma and full
    /// stop. For each token containing "_firstName_", the token with that marker removed is taken
    /// as a player id, and every occurrence of the token in the message is replaced by that
    /// player's saved first name. For example, the token "_firstName_abc" looks up player "abc".
    /// </summary>
    public static String ReplaceUserPlayerName(String gameSaveId, String message)
    {
        var tokens = message.Split(new char[] { ' ', ',', ';', '.', '、', '。' });

        foreach (var token in tokens)
        {
            if (token.Contains("_firstName_"))
            {
                bool isJapanese = Singleton<LanguageManager>.Instance.currentLanguage == "Japanese";
                var playerId = token.Replace("_firstName_", string.Empty);
                var playerConfig = PlayersStore.RetrievePlayerConfig(playerId);
                var firstName = RetrievePlayerName(gameSaveId, playerConfig.id + "_" + UserDataIds.FirstName, isJapanese, playerConfig.FirstName);
                message = message.Replace(token, firstName);
            }
        }

        return message;
    }
}

/// <summary>
/// A save record for one match, holding its id and order index, result flags and one completion
/// flag per side quest.
/// </summary>
public class UserMatchData
{
    public String id;
    public int index;
    public int userScore;
    public int opponentScore;
    public bool won;
    public bool played;
    public bool easyMode;
    public bool hardMode;
    public bool[] sideQuestComplete;

    public UserMatchData(String id, int index)
    {
        this.id = id;
        this.index = index;
        // The array is sized from GameConfig.numSideQuestsInAMatch and every flag starts false,
        // which RetrieveNumUserStars counts as no star.
        this.sideQuestComplete = new bool[GameConfig.numSideQuestsInAMatch];
    }
}
