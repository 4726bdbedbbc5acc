/*
 * Keeps up to three save slots in memory as GameSaveData objects keyed by slot id, loads them
 * through SaveDataHandler at start-up and writes a slot back on request. Initialise must run
 * first: it creates the slot dictionary and starts a chain of loads that sets hasLoaded after the
 * last slot. Every Update and Retrieve method then indexes that dictionary with a slot id and
 * edits or reads one of the slot's seven dictionaries. A slot is saved as JSON only when forceSave
 * is true, so edits made with false live only in memory until Save runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Json;

public class GameDataManager : Singleton<GameDataManager>
{
    /// <summary>
    /// Becomes true only after the third load callback has run; Deinitialise resets it.
    /// </summary>
    public bool hasLoaded { get; private set; }
    public Dictionary<string, GameSaveData> gameSaveDataDictionary;
    private bool hasInitialised;

    /// <summary>
    /// Marks the object to survive scene loads, so the loaded slots persist across scenes.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Initialise()
    {
        // The guard stops repeated calls from resetting the dictionary or restarting loading;
        // after Deinitialise, a call builds a fresh dictionary and reloads.
        if (!hasInitialised)
        {
            hasInitialised = true;

            gameSaveDataDictionary = new Dictionary<string, GameSaveData>();
            LoadData(0);
        }
    }

    public void Deinitialise()
    {
        hasInitialised = false;
        hasLoaded = false;
    }


    /// <summary>
    /// Loads slot files one at a time, with index 0 to 2 mapping to GameSave01 to GameSave03. The
    /// next index is requested only inside the previous load's callback, so when index reaches 3
    /// every callback has run and hasLoaded is set.
    /// </summary>
    void LoadData(int index)
    {
        if (index <= 2)
        {
            string gameSaveId = "GameSave0" + (index + 1);


            Singleton<SaveDataHandler>.Instance.Load("Data", gameSaveId + ".gamedata", delegate (string data)
            {
                // A null or empty result leaves the slot absent, which CheckGameDataExists then
                // reports as no save; the chain still continues.
                if (!string.IsNullOrEmpty(data))
                {

                    GameSaveData gameSaveData = (GameSaveData)JsonSerializer.Deserialize(typeof(GameSaveData), data);
                    gameSaveDataDictionary.Add(gameSaveId, gameSaveData);
                }

                LoadData(index + 1);
            });
        } else
        {
            hasLoaded = true;
        }
    }

    /// <summary>
    /// Reflects only the slots that loaded with data or were created since, less any deleted.
    /// </summary>
    public bool CheckGameDataExists(string gameSaveId)
    {
        return gameSaveDataDictionary.ContainsKey(gameSaveId);
    }

    /// <summary>
    /// Dictionary.Remove on an id that is not present does nothing.
    /// </summary>
    public void DeleteGameData(string gameSaveId)
    {
        string gameSaveName = gameSaveId + ".gamedata";
        Singleton<SaveDataHandler>.Instance.Delete("Data", gameSaveName);
        gameSaveDataDictionary.Remove(gameSaveId);
    }

    /// <summary>
    /// Adding an id that already exists throws, so callers should check CheckGameDataExists first;
    /// the empty slot is written straight to disk.
    /// </summary>
    public void CreateGameSaveData(string gameSaveId)
    {
        gameSaveDataDictionary.Add(gameSaveId, new GameSaveData());
        Save(gameSaveId);
    }

    /// <summary>
    /// Serialises the whole slot, not just the changed entry. An unknown slot id throws
    /// KeyNotFoundException from the indexer, as it does in every method below.
    /// </summary>
    public void Save(string gameSaveId)
    {
        string data = JsonSerializer.Serialize(typeof(GameSaveData), gameSaveDataDictionary[gameSaveId]);
        Singleton<SaveDataHandler>.Instance.Save(data, "Data", gameSaveId + ".gamedata");
    }

    public void UpdateUserData(string gameSaveId, string id, string value, bool forceSave)
    {
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.userSaveDataDictionary.ContainsKey(id))
        {
            gameSaveData.userSaveDataDictionary[id] = value;
        } else
        {
            gameSaveData.userSaveDataDictionary.Add(id, value);
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    /// <summary>
    /// Returns null, with a log line, when id was never stored.
    /// </summary>
    public string RetrieveUserData(string gameSaveId, string id)
    {
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.userSaveDataDictionary.ContainsKey(id))
        {
            return gameSaveData.userSaveDataDictionary[id];
        }

        Debug.Log("UserSaveData with id " + id + " doesn't exist.");
        return null;
    }

    /// <summary>
    /// Only replaces a match that is already present; an unknown match id is logged and not added,
    /// yet forceSave still writes the slot.
    /// </summary>
    public void UpdateUserMatchData(string gameSaveId, UserMatchData userMatchData, bool forceSave)
    {
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.matchSaveDataDictionary.ContainsKey(userMatchData.id))
        {
            gameSaveData.matchSaveDataDictionary[userMatchData.id] = userMatchData;
        } else
        {
            Debug.Log("Match with id " + userMatchData.id + " doesn't exist.");
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    /// <summary>
    /// Inserts or overwrites the experience value, keyed by player id.
    /// </summary>
    public void UpdatePlayerExpData(string gameSaveId, string playerId, int exp, bool forceSave)
    {
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerExpSaveData.ContainsKey(playerId))
        {
            gameSaveData.playerExpSaveData[playerId] = exp;
        }
        else
        {
            gameSaveData.playerExpSaveData.Add(playerId, exp);
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    /// <summary>
    /// Returns 0 for a player without stored experience, which callers cannot tell apart from a
    /// stored 0.
    /// </summary>
    public int RetrievePlayerExpData(string gameSaveId, string playerId)
    {
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerExpSaveData.ContainsKey(playerId))
        {
            return gameSaveData.playerExpSaveData[playerId];
        }

        Debug.Log("PlayerConditionData with playerId " + playerId + " doesn't exist.");
        return 0;
    }

    public void UpdatePlayerAbilityData(string gameSaveId, string playerId, string abilityId, int playerTP, bool forceSave)
    {
        // Entries are keyed by player and ability joined with an underscore; for example, P1 and
        // Shot give P1_Shot, matching RetrievePlayerAbilityData.
        string playerAbilityDataId = playerId + "_" + abilityId;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerAbilitySaveData.ContainsKey(playerAbilityDataId))
        {
            // Updates the stored object's playerTP in place, so references returned earlier by
            // RetrievePlayerAbilityData see the new value.
            gameSaveData.playerAbilitySaveData[playerAbilityDataId].playerTP = playerTP;
        }
        else
        {
            gameSaveData.playerAbilitySaveData.Add(playerAbilityDataId, new PlayerAbilitySaveData(playerId, abilityId, playerTP));
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    /// <summary>
    /// Returns the stored object itself, so changing it edits the slot's data directly; returns
    /// null when the entry is absent.
    /// </summary>
    public PlayerAbilitySaveData RetrievePlayerAbilityData(string gameSaveId, string playerId, string abilityId)
    {
        string playerAbilityDataId = playerId + "_" + abilityId;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerAbilitySaveData.ContainsKey(playerAbilityDataId))
        {
            return gameSaveData.playerAbilitySaveData[playerAbilityDataId];
        }
        
        Debug.Log("Player " + playerId + " doesn't have ability " + abilityId + ".");
        return null;
    }

    /// <summary>
    /// Returns -1 when no formation index is stored for this player and tournament, keyed as
    /// playerId_tournamentId.
    /// </summary>
    public int RetrieveFormationData(string gameSaveId, string playerId, string tournamentId)
    {
        string formationDataId = playerId + "_" + tournamentId;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.formationSaveData.ContainsKey(formationDataId))
        {
            return gameSaveData.formationSaveData[formationDataId];
        }

        Debug.Log("Player " + playerId + " doesn't have a formation index for tournament " + tournamentId + ".");
        return -1;
    }

    public void UpdateFormationData(string gameSaveId, string playerId, string tournamentId, int index, bool forceSave)
    {
        string formationDataId = playerId + "_" + tournamentId;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.formationSaveData.ContainsKey(formationDataId))
        {
            gameSaveData.formationSaveData[formationDataId] = index;
        }
        else
        {
            gameSaveData.formationSaveData.Add(formationDataId, index);
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    /// <summary>
    /// Sets the item's count, replacing any earlier count rather than adding to it.
    /// </summary>
    public void UpdateUserItemData(string gameSaveId, string itemId, int itemCount, bool forceSave)
    {
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.itemSaveData.ContainsKey(itemId))
        {
            gameSaveData.itemSaveData[itemId] = itemCount;
        }
        else
        {
            gameSaveData.itemSaveData.Add(itemId, itemCount);
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    public void UpdatePlayerItemData(string gameSaveId, string playerId, string itemType, string itemId, bool forceSave)
    {
        // Holds one equipped item per player and item type: the key playerId_itemType holds the
        // item id, so equipping a second item of that type replaces the first.
        string playerItemDataId = playerId + "_" + itemType;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerItemSaveData.ContainsKey(playerItemDataId))
        {
            gameSaveData.playerItemSaveData[playerItemDataId] = itemId;
        }
        else
        {
            gameSaveData.playerItemSaveData.Add(playerItemDataId, itemId);
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }

    /// <summary>
    /// Returns string.Empty rather than null when nothing is equipped; ItemStore tests the result
    /// with IsNullOrEmpty.
    /// </summary>
    public string RetrievePlayerItemData(string gameSaveId, string playerId, string itemType)
    {
        string playerItemDataId = playerId + "_" + itemType;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerItemSaveData.ContainsKey(playerItemDataId))
        {
            return gameSaveData.playerItemSaveData[playerItemDataId];
        }

        return string.Empty;
    }

    /// <summary>
    /// A missing entry is only logged; forceSave still writes the slot.
    /// </summary>
    public void DeletePlayerItemData(string gameSaveId, string playerId, string itemType, bool forceSave)
    {
        string playerItemDataId = playerId + "_" + itemType;
        GameSaveData gameSaveData = gameSaveDataDictionary[gameSaveId];
        if (gameSaveData.playerItemSaveData.ContainsKey(playerItemDataId))
        {
            gameSaveData.playerItemSaveData.Remove(playerItemDataId);
        }
        else
        {
            Debug.Log("Player " + playerId + " doesn't have an item of type " + itemType + "equipped.");
        }

        if (forceSave)
        {
            Save(gameSaveId);
        }
    }
}

/// <summary>
/// Holds the contents of one save slot; the constructor creates all seven dictionaries empty, so a
/// new slot can be edited at once.
/// </summary>
public class GameSaveData
{
    public Dictionary<string, UserMatchData> matchSaveDataDictionary;

    public Dictionary<string, int> itemSaveData;

    public Dictionary<string, string> userSaveDataDictionary;

    public Dictionary<string, int> playerExpSaveData;

    public Dictionary<string, PlayerAbilitySaveData> playerAbilitySaveData;

    public Dictionary<string, int> formationSaveData;

    public Dictionary<string, string> playerItemSaveData;


    public GameSaveData()
    {
        matchSaveDataDictionary = new Dictionary<string, UserMatchData>();
        itemSaveData = new Dictionary<string, int>();
        userSaveDataDictionary = new Dictionary<string, string>();
        playerExpSaveData = new Dictionary<string, int>();
        playerAbilitySaveData = new Dictionary<string, PlayerAbilitySaveData>();
        formationSaveData = new Dictionary<string, int>();
        playerItemSaveData = new Dictionary<string, string>();
    }
}

/// <summary>
/// Ability progress for one player, stored under the key playerId_abilityId in
/// GameSaveData.playerAbilitySaveData.
/// </summary>
public class PlayerAbilitySaveData
{
    public string playerId;
    public string abilityId;
    public int playerTP;

    public PlayerAbilitySaveData(string playerId, string abilityId, int playerTP)
    {
        this.playerId = playerId; 
        this.abilityId = abilityId; 
        this.playerTP = playerTP;
    }
}
