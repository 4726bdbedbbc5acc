/*
 * Keeps tournament data in memory, keyed by id, and mirrors it to saved files in the
 * "TournamentData" folder. Initialise loads up to three slots one after another, each load's
 * callback starting the next. hasLoaded turns true only after the chain passes the last slot.
 * Store and delete change the saved file and the dictionary together.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentDataManager : Singleton<TournamentDataManager> {
    public Dictionary<string, TournamentData> tournamentDataDictionary;
    private bool hasInitialised;

    private void Awake() {
        DontDestroyOnLoad(this);
    }

    public void Initialise() {
        if (hasInitialised == false) {
            hasInitialised = true;
            tournamentDataDictionary = new Dictionary<string, TournamentData>();
            LoadData(0);
        }
    }

    /// <summary>
    /// Only clears the flags. The next Initialise builds a new dictionary and reloads every slot.
    /// </summary>
    public void Deinitialise() {
        hasInitialised = false;
        hasLoaded = false;
    }

    private void LoadData(int index) {
        // Indexes 0 to 2 give ids TournamentData01 to TournamentData03; for example, index 1 gives
        // "TournamentData02".
        if (index <= 2) {
            string id = "TournamentData0" + (index + 1);

            Singleton<SaveDataHandler>.Instance.Load("TournamentData", id + ".tournamentData", (string data) => {
                // An empty or missing file leaves that slot out of the dictionary, but the chain
                // still moves to the next index.
                if (string.IsNullOrEmpty(data) == false) {
                    TournamentData tournamentData = TournamentData.ParseJsonToTournamentData(data);
                    tournamentDataDictionary.Add(id, tournamentData);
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

    public bool HasTournamentData(string tournamentDataId) {
        // Requires Initialise to have run first, because until then the dictionary is null.
        return tournamentDataDictionary.ContainsKey(tournamentDataId);
    }

    public TournamentData RetrieveTournamentData(string tournamentDataId) {
        // Throws KeyNotFoundException for an unknown id, so check HasTournamentData first.
        return tournamentDataDictionary[tournamentDataId];
    }

    public void StoreTournamentData(TournamentData tournamentData) {
        string fileName = tournamentData.tournamentDataId + ".tournamentData";
        string json = TournamentData.ParseTournamentDataToJson(tournamentData);
        Singleton<SaveDataHandler>.Instance.Save(json, "TournamentData", fileName);
        // The indexer adds a new id or overwrites an existing one, so storing the same id twice
        // replaces the entry.
        tournamentDataDictionary[tournamentData.tournamentDataId] = tournamentData;
    }

    public void DeleteTournamentData(string tournamentDataId) {
        Singleton<SaveDataHandler>.Instance.Delete("TournamentData", tournamentDataId + ".tournamentData");
        tournamentDataDictionary.Remove(tournamentDataId);
    }
}
