/*
 * Loads match definitions from a tab-separated resource into a static dictionary keyed by match
 * id, built once on the first lookup and shared afterwards. Column positions come from the header
 * row. Each non-blank row becomes a MatchData holding its round, team, game mode, tournament,
 * order index, level cap and weather. Lookups return the cached objects themselves, so any change
 * a caller makes is visible everywhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class MatchData {
	public string id;
	public string roundId;
	public string teamId;
	public string gameMode;
	public int index;
	public string tournamentId;
	public int maxLevel;
	public Weather weather;
}

public class MatchDatabase {

	public class ColumnId {
		public static string Id = "Id";
		public static string RoundId = "RoundId";
		public static string Index = "Index";
		public static string TeamId = "TeamId";
		public static string MaxLevel = "MaxLevel";
		public static string Weather = "Weather";
		public static string GameMode = "GameMode";
		public static string TournamentId = "TournamentId";
	}

	private static Dictionary<string, int> matchDataColumnIdDictionary;

    private static Dictionary<string, MatchData> matchDataDictionary;

    /// <summary>
    /// Returns at once when the dictionary already exists, so the resource is read only on the
    /// first call.
    /// </summary>
    static public void CreateDatabase() {
        if (matchDataDictionary != null) {
            return;
        }

		matchDataDictionary = new Dictionary<string, MatchData>();

        var tsvTextAsset = Resources.Load("Data/Database/MatchData") as TextAsset;
        var tsvStream = new MemoryStream(tsvTextAsset.bytes);
        var tsvStreamReader = new StreamReader(tsvStream);
        var tsvText = tsvStreamReader.ReadToEnd();
        tsvStreamReader.Close();

        var lines = tsvText.Split('\n');
        var headerColumns = lines[0].Split('\t');
        matchDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(headerColumns);

        for (int i = 1, l = lines.Length; i < l; i++) {
            var line = lines[i];
            var columns = line.Split('\t');

			// Skips rows whose first cell is blank, which also covers the empty string left after
			// a final newline.
			if(columns[0].Trim() == string.Empty) {
				continue;
			}

			var matchData = new MatchData();
			matchData.id = RetrieveDatabaseValue(MatchDatabase.ColumnId.Id, columns);
			matchData.roundId = RetrieveDatabaseValue(MatchDatabase.ColumnId.RoundId, columns);
			// Index and MaxLevel must be integers, and Weather must name a Weather member exactly,
			// case included. A bad cell throws and ends the load.
			matchData.index = int.Parse(RetrieveDatabaseValue(MatchDatabase.ColumnId.Index, columns));
			matchData.teamId = RetrieveDatabaseValue(MatchDatabase.ColumnId.TeamId, columns);
			matchData.gameMode = RetrieveDatabaseValue(MatchDatabase.ColumnId.GameMode, columns);
			matchData.tournamentId = RetrieveDatabaseValue(MatchDatabase.ColumnId.TournamentId, columns);
			matchData.maxLevel = int.Parse(RetrieveDatabaseValue(MatchDatabase.ColumnId.MaxLevel, columns));
			var weatherString = RetrieveDatabaseValue(MatchDatabase.ColumnId.Weather, columns);
			matchData.weather = (Weather) Enum.Parse(typeof(Weather), weatherString);

			// When an id repeats, the first row is kept and later rows are only logged.
			if (!matchDataDictionary.ContainsKey(matchData.id)) {
				matchDataDictionary.Add(matchData.id, matchData);
            } else {
				Debug.LogError("Match database already contains match with Id: " + matchData.id);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a header missing from the file, and IndexOutOfRangeException
    /// for a short row.
    /// </summary>
    static string RetrieveDatabaseValue(string valueId, string[] values) {
        return values[matchDataColumnIdDictionary[valueId]].Trim();
    }

    /// <summary>
    /// Unknown ids log an error and return null, so callers must check the result.
    /// </summary>
    static public MatchData RetrieveMatchData(string matchId) {
        if (matchDataDictionary == null) {
            CreateDatabase();
        }

		if (matchDataDictionary.ContainsKey(matchId)) {
			return matchDataDictionary[matchId];
        } else {
			Debug.LogError("Match database doesn't contain match with Id: " + matchId);
            return null;
        }
    }

    /// <summary>
    /// Each call builds a new list over the same cached MatchData objects, in the dictionary's
    /// enumeration order.
    /// </summary>
    static public List<MatchData> RetrieveMatchDataList() {
        if (matchDataDictionary == null) {
            CreateDatabase();
        }

		return matchDataDictionary.Values.ToList();
    }
}
