/*
 * Loads formation layouts from a tab-separated resource into two static dictionaries, both keyed
 * by formation id: one for seven-a-side and one for every other game mode. Each data row describes
 * one player slot, and rows that share a formation id are gathered, in file order, into that
 * formation's list. Both dictionaries are built together by CreateDatabase, which every public
 * lookup calls before reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FormationData {
	public string id { get; private set; }
	public List<FormationPositionData> formationDataList;

	public FormationData(string id) {
		this.id = id;
		formationDataList = new List<FormationPositionData>();
	}
}

/// <summary>
/// One player slot: a starting square and a regular square, each parsed from text in X-Y form, plus
/// the position id for that slot.
/// </summary>
public class FormationPositionData {
	public SquareIndex initialIndex;
	public SquareIndex regularIndex;
	public string playerPositionId;
}

public class FormationId {
	public static string Formation_312 = "3-1-2";
    public static string Formation_321 = "3-2-1";
    public static string Formation_442 = "4-4-2";
	public static string Formation_433 = "4-3-3";
}

public class FormationDatabase {

	/// <summary>
	/// Header names resolved through the column map built from the first line, so column order in
	/// the file can change.
	/// </summary>
	public class ColumnId {
		public static string FormationId = "FormationId";
		public static string GameMode = "GameMode";
		public static string Index = "Index";
		public static string InitialPosition = "InitialPosition";
		public static string RegularPosition = "RegularPosition";
		public static string PlayerPosition = "PlayerPosition";
	}

	private static Dictionary<string, int> formationDataColumnIdDictionary;

	private static Dictionary<string, FormationData> sevenASideFormationDataDictionary;

	private static Dictionary<string, FormationData> elevenASideFormationDataDictionary;

	/// <summary>
	/// Both dictionaries are created together, so either one being set means the load has already
	/// happened.
	/// </summary>
	static public void CreateDatabase() {
		if(sevenASideFormationDataDictionary != null) {
			return;
		}
		if(elevenASideFormationDataDictionary != null) {
			return;
		}

		sevenASideFormationDataDictionary = new Dictionary<string, FormationData>();
		elevenASideFormationDataDictionary = new Dictionary<string, FormationData>();

		var tsvTextAsset = Resources.Load("Data/Database/FormationData") as TextAsset;
		var tsvStream = new MemoryStream(tsvTextAsset.bytes);
		var tsvStreamReader = new StreamReader(tsvStream);
		var tsvText = tsvStreamReader.ReadToEnd();
		tsvStreamReader.Close();

		var lines = tsvText.Split('\n');
		var headerColumns = lines[0].Split('\t');
		formationDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(headerColumns);

		for (int i = 1, l = lines.Length; i < l; i++) {
			var line = lines[i];
			var columns = line.Split('\t');

			if(columns[0].Trim() == string.Empty) {
				continue;
			}

			var formationId = RetrieveDatabaseValue(FormationDatabase.ColumnId.FormationId, columns);
			string gameMode = RetrieveDatabaseValue(FormationDatabase.ColumnId.GameMode, columns);

			var data = new FormationPositionData();
			data.initialIndex = ParseIndex(RetrieveDatabaseValue(FormationDatabase.ColumnId.InitialPosition, columns));
			data.regularIndex = ParseIndex(RetrieveDatabaseValue(FormationDatabase.ColumnId.RegularPosition, columns));
			data.playerPositionId = RetrieveDatabaseValue(FormationDatabase.ColumnId.PlayerPosition, columns);

			// Any game mode other than GameMode.SevenASide, unexpected values included, goes into
			// the eleven-a-side dictionary.
			if(gameMode == GameMode.SevenASide) {
				if(!sevenASideFormationDataDictionary.ContainsKey(formationId)) {
					var formation = new FormationData(formationId);
					sevenASideFormationDataDictionary.Add(formationId, formation);
				}
				// Appending keeps file order, so a formation's n-th row in the file becomes its
				// n-th slot.
				sevenASideFormationDataDictionary[formationId].formationDataList.Add(data);
			} else {
				if(!elevenASideFormationDataDictionary.ContainsKey(formationId)) {
					var formation = new FormationData(formationId);
					elevenASideFormationDataDictionary.Add(formationId, formation);
				}
				elevenASideFormationDataDictionary[formationId].formationDataList.Add(data);
			}
		}
	}

	/// <summary>
	/// Expects two integers joined by a dash, so 3-5 gives SquareIndex(3, 5). A cell without a dash
	/// throws IndexOutOfRangeException, and a non-number throws FormatException.
	/// </summary>
	static SquareIndex ParseIndex(string index) {
		var t = index.Split('-');
		var indexX = int.Parse(t[0].Trim());
		var indexY = int.Parse(t[1].Trim());
		return new SquareIndex(indexX, indexY);
	}

	static string RetrieveDatabaseValue(string valueId, string[] values) {
		return values[formationDataColumnIdDictionary[valueId]].Trim();
	}

	/// <summary>
	/// Returns the cached FormationData itself. If the id is missing from the chosen mode's
	/// dictionary, it logs an error and returns null.
	/// </summary>
	static public FormationData RetrieveFormationData(string gameMode, string formationId) {
		CreateDatabase();
		if(gameMode == GameMode.SevenASide) {
			if (sevenASideFormationDataDictionary.ContainsKey(formationId)) {
				return sevenASideFormationDataDictionary[formationId];
			} else {
				Debug.LogError("Formation database doesn't contain formation with id: " + formationId);
				return null;
			}
		} else {
			if (elevenASideFormationDataDictionary.ContainsKey(formationId)) {
				return elevenASideFormationDataDictionary[formationId];
			} else {
				Debug.LogError("ELEVEN A SIDE FORMATION DATABASE DOESN'T CONTAIN FORMATION WITH ID: " + formationId);
				return null;
			}
		}
	}

	/// <summary>
	/// Copies the keys into a new list, so callers may change that list without touching the cache;
	/// order follows the dictionary's enumeration.
	/// </summary>
	static public List<string> RetrieveFormationIdList(string gameMode) {
		CreateDatabase();
		if(gameMode == GameMode.SevenASide) {
			return new List<string>(sevenASideFormationDataDictionary.Keys);
		} else {
			return new List<string>(elevenASideFormationDataDictionary.Keys);
		}
	}

}
