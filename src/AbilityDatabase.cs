/*
 * Loads ability definitions from a tab-separated text resource into a static dictionary keyed by
 * ability id. The dictionary is built once, on the first lookup, and every caller shares it.
 * CreateDatabase reads the header row into a map from column name to position, then turns each
 * non-blank row into an AbilityData and resolves its localised name and description. An
 * AbilityData refreshes its own name when the language changes, while UpdateNameAndDescription
 * re-resolves both name and description for every cached entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class AbilityData {
	public string id;
	public string name;
	public string description;
	public int sp;
	public int ap;
	public int tp;
	public int power;
	public int value;
	public string type;
	public StatusEffect status;

	public AbilityData() {
		// Every instance subscribes to the LanguageManager singleton's language-change event, so
		// that singleton must exist before any ability is built. The handler refreshes only name,
		// not description.
		Singleton<LanguageManager>.Instance.OnChangeLanguage += HandleOnChangeLanguage;
	}

    void HandleOnChangeLanguage (string language) {
        name = RetrieveName();
    }

	/// <summary>
	/// Builds the localisation key by appending Name to the id, so id shoot looks up shootName.
	/// </summary>
	public string RetrieveName() {
		return LocalisationManager.Retrieve(id + "Name");
	}

	/// <summary>
	/// For the listed action types, a row counts as basic only when its id equals its type: type
	/// shoot with id shoot is true, but type shoot with id helixShot is false. Type ability is
	/// never basic, and any unlisted type counts as basic.
	/// </summary>
	public bool IsBasic {
		get {
			switch(type) {
				case "move":
				    return id == "move";
                case "pass":
                    return id == "pass";
                case "shoot":
                    return id == "shoot";
                case "tackle":
                    return id == "tackle";
                case "dribble":
                    return id == "dribble";
				case "save":
					return id == "save";
                case "ability":
                    return false;
				default:
					return true;
			}
		}
	}

	public bool HasStatus { get { return status != StatusEffect.None; } }

    public bool IsCurved { get { return id == "helixShot"; } }
	public bool IsDiagonalTackleOrDribble { get { return id == "dribbleX"; } }
	/// <summary>
	/// Only these five ids are unblockable; every other id, plain shoot included, returns true.
	/// </summary>
	public bool CanBeBlocked { get { return id != "phantomShot" && id != "helixShot" && id != "hawthornShot" && id != "tornadoShot" && id != "etherealShot"; } }
}

public class AbilityDatabase {

	/// <summary>
	/// Header names looked up in the column map. Columns may move within the file as long as these
	/// headers stay.
	/// </summary>
	public class ColumnId {
		public static string Id = "Id";
		public static string Sp = "Sp";
		public static string Ap = "Ap";
		public static string Tp = "Tp";
		public static string Power = "Power";
		public static string Value = "Value";
		public static string Type = "Type";
		public static string Status = "Status";
	}

    private static Dictionary<string, int> abilityDataColumnIdDictionary;

    private static Dictionary<string, AbilityData> abilityDataDictionary;

    /// <summary>
    /// Returns at once when the dictionary already exists, so the resource is read only on the
    /// first call.
    /// </summary>
    static public void CreateDatabase() {
		if(abilityDataDictionary != null) {
			return;
		}

        abilityDataDictionary = new Dictionary<string, AbilityData>();

        var tsvTextAsset = Resources.Load("Data/Database/AbilityData") as TextAsset;
        var tsvStream = new MemoryStream(tsvTextAsset.bytes);
        var tsvStreamReader = new StreamReader(tsvStream);
        var tsvText = tsvStreamReader.ReadToEnd();
        tsvStreamReader.Close();

        // Lines are split on newline alone; RetrieveDatabaseValue's Trim later strips any trailing
        // carriage return from each cell.
        var lines = tsvText.Split('\n');
        var headerColumns = lines[0].Split('\t');
        abilityDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(headerColumns);

        for (int i = 1, l = lines.Length; i < l; i++) {
            var line = lines[i];
            var columns = line.Split('\t');

            // Skips rows whose first cell is blank, which also covers the empty string left after
            // a final newline.
            if(columns[0].Trim() == string.Empty) {
                continue;
            }

            var abilityData = new AbilityData();
            abilityData.id = RetrieveDatabaseValue(AbilityDatabase.ColumnId.Id, columns);
            // The name is resolved in the current language at load time, and the lookup needs id,
            // so id must be set first.
            abilityData.name = abilityData.RetrieveName();
            // int.Parse throws FormatException on an empty or non-numeric cell, which stops the
            // whole load.
            abilityData.ap = int.Parse(RetrieveDatabaseValue(AbilityDatabase.ColumnId.Ap, columns));
            abilityData.sp = int.Parse(RetrieveDatabaseValue(AbilityDatabase.ColumnId.Sp, columns));
            abilityData.tp = int.Parse(RetrieveDatabaseValue(AbilityDatabase.ColumnId.Tp, columns));
            abilityData.power = int.Parse(RetrieveDatabaseValue(AbilityDatabase.ColumnId.Power, columns));
			abilityData.value = int.Parse(RetrieveDatabaseValue(AbilityDatabase.ColumnId.Value, columns));
			abilityData.type = RetrieveDatabaseValue(AbilityDatabase.ColumnId.Type, columns);
			// Enum.Parse here is case-sensitive and throws on any text that is not a StatusEffect
			// member name.
			abilityData.status = (StatusEffect) Enum.Parse(typeof(StatusEffect), RetrieveDatabaseValue(AbilityDatabase.ColumnId.Status, columns));
            abilityData.description = RetrieveAbilityDescription(abilityData);

            // When an id repeats, the first row is kept and later rows are only logged.
            if (!abilityDataDictionary.ContainsKey(abilityData.id)) {
                abilityDataDictionary.Add(abilityData.id, abilityData);
            } else {
                Debug.LogError("ABILITY DATABASE ALREADY CONTAINS ABILITY WITH ID: " + abilityData.id);
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if the header lacks the column, and IndexOutOfRangeException if
    /// the row has fewer cells than that position.
    /// </summary>
    static string RetrieveDatabaseValue(string valueId, string[] values) {
        return values[abilityDataColumnIdDictionary[valueId]].Trim();
    }

	/// <summary>
	/// Requires CreateDatabase to have run, because it reads the dictionary without a null check.
	/// It updates the cached objects in place.
	/// </summary>
	static public void UpdateNameAndDescription() {
		foreach(KeyValuePair<string, AbilityData> item in abilityDataDictionary) {
			item.Value.name = LocalisationManager.Retrieve(item.Value.id + "Name");
			item.Value.description = RetrieveAbilityDescription(item.Value);
		}
	}

    /// <summary>
    /// Returns the shared cached instance, so any change a caller makes is seen by every other
    /// caller. Unknown ids log an error and return null.
    /// </summary>
    static public AbilityData RetrieveAbilityData(string abilityId) {
        if (abilityDataDictionary == null) {
            CreateDatabase();
        }

        if (abilityDataDictionary.ContainsKey(abilityId)) {
            return abilityDataDictionary[abilityId];
        } else {
            Debug.LogError("ABILITY DATABASE DOESN'T CONTAIN ABILITY WITH ID: " + abilityId);
            return null;
        }
    }

    static public List<AbilityData> RetrieveAbilityDataList() {
        if (abilityDataDictionary == null) {
            CreateDatabase();
        }

		// ToList builds a new list on each call, but its elements are the same cached AbilityData
		// objects.
		return abilityDataDictionary.Values.ToList();
    }

	/// <summary>
	/// An ability with a status uses the shared inflictDescription template, with #status replaced
	/// by the status name wrapped in a pink colour tag. Any other ability uses the text under its
	/// id plus Desc.
	/// </summary>
	static string RetrieveAbilityDescription(AbilityData abilityData) {
        string description;
        if (abilityData.HasStatus) {
            var statusName = LocalisationManager.Retrieve(abilityData.status + "Name");
            description = LocalisationManager.Retrieve("inflictDescription");
            description = description.Replace("#status", "<color=#" + ColorPalette.ColorToHex(ColorPalette.pink) + ">" + statusName + "</color>");
        } else {
            description = LocalisationManager.Retrieve(abilityData.id + "Desc");
        }

        return description;
    }
}
