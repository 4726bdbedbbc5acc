/*
 * Loads which abilities each player has from a tab-separated resource, one player and ability pair
 * per row. Ability ids are grouped by player id in file order, into a static dictionary built on
 * the first lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PlayerAbilityData {
	public string playerId;
	public string abilityId;
}

public class PlayerAbilityDatabase {

	public class ColumnId {
		public static string PlayerId = "PlayerId";
		public static string AbilityId = "AbilityId";
	}

	private static Dictionary<string, int> playerAbilityDataColumnIdDictionary;

	private static Dictionary<string, List<string>> playerAbilityDictionary;

	static public void CreateDatabase() {
		if(playerAbilityDictionary != null) {
			return;
		}

		playerAbilityDictionary = new Dictionary<string, List<string>>();

		var tsvTextAsset = Resources.Load("Data/Database/PlayerAbilityData") as TextAsset;
		var tsvStream = new MemoryStream(tsvTextAsset.bytes);
		var tsvStreamReader = new StreamReader(tsvStream);
		var tsvText = tsvStreamReader.ReadToEnd();
		tsvStreamReader.Close();

		var lines = tsvText.Split('\n');
		var headerColumns = lines[0].Split('\t');
		playerAbilityDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(headerColumns);

		for (int i = 1, l = lines.Length; i < l; i++) {
			var line = lines[i];
			var columns = line.Split('\t');

			if(columns[0].Trim() == string.Empty) {
				continue;
			}

			var playerId = RetrieveDatabaseValue(PlayerAbilityDatabase.ColumnId.PlayerId, columns);
			var abilityId = RetrieveDatabaseValue(PlayerAbilityDatabase.ColumnId.AbilityId, columns);

			// Repeated pairs are not filtered out, so the same ability id can appear twice in one
			// player's list.
			if (!playerAbilityDictionary.ContainsKey(playerId)) {
				playerAbilityDictionary.Add(playerId, new List<string>());
			}

			playerAbilityDictionary[playerId].Add(abilityId);
		}
	}

	static string RetrieveDatabaseValue(string valueId, string[] values) {
		return values[playerAbilityDataColumnIdDictionary[valueId]].Trim();
	}

	/// <summary>
	/// Returns the cached list itself, so adding to it changes what later calls see. A player with
	/// no rows gets a fresh empty list, which is not stored.
	/// </summary>
	static public List<string> RetrievePlayerAbilityIdList(string playerId) {
		if (playerAbilityDictionary == null) {
			CreateDatabase();
		}

		if (playerAbilityDictionary.ContainsKey(playerId)) {
			return playerAbilityDictionary[playerId];
		} else {
			return new List<string>();
		}
	}
}
