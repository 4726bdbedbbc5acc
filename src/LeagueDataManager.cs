/*
 * Keeps a scene-persistent cache of saved leagues keyed by league id. It loads up to three save
 * slots through SaveDataHandler, and writes or deletes a slot file whenever a league is stored or
 * removed. Initialise loads the slots one after another, each load starting in the previous one's
 * callback. hasLoaded turns true only after the third callback, so callers should wait for it
 * before querying.
 */
using System.Collections.Generic;
using System.Json;
using UnityEngine;

public class LeagueDataManager : Singleton<LeagueDataManager> {
    public Dictionary<string, LeagueData> leagueDataDictionary;
    private bool hasInitialised;

    public LeagueDataManager() {

    }

    private void Awake() {
        // Keeps the manager alive across scene loads so the cache survives.
        DontDestroyOnLoad(this);
    }

    public void Initialise() {
        if (hasInitialised == false) {
            hasInitialised = true;
            leagueDataDictionary = new Dictionary<string, LeagueData>();
            LoadData(0);
        }
    }

    /// <summary>
    /// Only the flags are reset. The dictionary is kept until the next Initialise replaces it with
    /// an empty one and reloads.
    /// </summary>
    public void Deinitialise() {
        hasInitialised = false;
        hasLoaded = false;
    }

    private void LoadData(int index) {
        // Indices 0 to 2 map to ids LeagueData01 to LeagueData03. An empty or missing file leaves
        // that slot out of the dictionary.
        if (index <= 2) {
            string id = "LeagueData0" + (index + 1);

            Singleton<SaveDataHandler>.Instance.Load("LeagueData", id + ".leagueData", (string data) => {
                if (string.IsNullOrEmpty(data) == false) {
                    LeagueData leagueData = LeagueData.ParseJsonToLeagueData(data);
                    leagueDataDictionary.Add(id, leagueData);
                }

                LoadData(index + 1);
            });
        } else {
            hasLoaded = true;
        }
    }

    public bool hasLoaded {
        get;
        private set;
    }

    public bool HasLeagueData(string leagueId) {
        return leagueDataDictionary.ContainsKey(leagueId);
    }

    public LeagueData RetrieveLeagueData(string leagueDataId) {
        return leagueDataDictionary[leagueDataId];
    }

    public void StoreLeagueData(LeagueData leagueData) {
        string fileName = leagueData.leagueDataId + ".leagueData";
        string json = LeagueData.ParseLeagueDataToJson(leagueData);
        Singleton<SaveDataHandler>.Instance.Save(json, "LeagueData", fileName);

        if (leagueDataDictionary.ContainsKey(leagueData.leagueDataId)) {
            leagueDataDictionary[leagueData.leagueDataId] = leagueData;
        } else {
            leagueDataDictionary.Add(leagueData.leagueDataId, leagueData);
        }
    }

    public void DeleteLeagueData(string leagueDataId) {
        string fileName = leagueDataId + ".leagueData";
        Singleton<SaveDataHandler>.Instance.Delete("LeagueData", fileName);
        leagueDataDictionary.Remove(leagueDataId);
    }
}
