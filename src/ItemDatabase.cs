/*
 * Loads item definitions from a tab-separated resource into a static dictionary keyed by item id,
 * built once on the first lookup. Each item has an action string and two free-form value cells
 * whose meaning depends on that action: a stat name and bonus, an ability id, a status name, a
 * resource and a fraction, or a protection id. ItemData answers questions about the action and
 * value1 pair. RetrieveItemDescription turns all three into coloured, localised text, both at load
 * time and again when UpdateNameAndDescription runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Globalization;

public class ItemData {
	public string id;
	public string name;
	public string description;
	public string type;
	public string action;
	public string value1;
	public string value2;

	public ItemData() {
		// Each instance subscribes to the language-change event. The handler refreshes only name;
		// description is refreshed by ItemDatabase.UpdateNameAndDescription.
		Singleton<LanguageManager>.Instance.OnChangeLanguage += HandleOnChangeLanguage;
	}

    void HandleOnChangeLanguage (string language) {
        name = RetrieveName();
    }

	public string RetrieveName() {
		return LocalisationManager.Retrieve(id + "Name");
	}

	/// <summary>
	/// Matches only when the action is status and value1 equals the enum member's name exactly,
	/// case included.
	/// </summary>
	public bool HasStatus(StatusEffect statusEffect) {
		return action == ItemActionId.status && value1 == statusEffect.ToString();
	}

	/// <summary>
	/// Same test for protection items, so an item that inflicts a status never counts as protecting
	/// from it.
	/// </summary>
	public bool HasStatusProtection(StatusEffect statusEffect) {
		return action == ItemActionId.protection && value1 == statusEffect.ToString();
	}

	public bool HasAbility { get { return action == ItemActionId.ability; } }

	/// <summary>
	/// Support items keep their protection id, such as rainProtection, in value1.
	/// </summary>
	public bool HasWeatherProtection(string protectionId) {
		return action == ItemActionId.support && value1 == protectionId;
	}
}

public class UserItemEquipData {
	public ItemData itemData;
	public int count;
	public int inUseCount;
}

public class ItemTypeId {
	public static string boots = "boots";
	public static string gloves = "gloves";
	public static string accessories = "accessories";
}

/// <summary>
/// Values compared against the Action column; they decide which branch of RetrieveItemDescription
/// runs.
/// </summary>
public static class ItemActionId {
	public static string ability = "ability";
	public static string stat = "stat";
	public static string status = "status";
	public static string protection = "protection";
	public static string mod = "mod";
	public static string support = "support";
}

public static class ItemProtectionId {
	public static string rainProtection = "rainProtection";
	public static string heatProtection = "heatProtection";
}

public static class ItemModType {
	public static string exp = "exp";
	public static string tp = "tp";
	public static string sp = "sp";
	public static string ap = "ap";
}

public class ItemDatabase {

	/// <summary>
	/// Header names resolved through the column map built from the first line.
	/// </summary>
	class ColumnId {
		public static string Id = "Id";
		public static string Type = "Type";
		public static string Action = "Action";
		public static string Value1 = "Value1";
		public static string Value2 = "Value2";
		public static string AbilityId = "AbilityId";
	}

    private static Dictionary<string, int> itemDataColumnIdDictionary;

    private static Dictionary<string, ItemData> itemDataDictionary;

    /// <summary>
    /// Returns at once when the dictionary already exists, so the resource is read only once.
    /// </summary>
    static public void CreateDatabase() {
		if(itemDataDictionary != null) {
			return;
		}

        itemDataDictionary = new Dictionary<string, ItemData>();

        var tsvTextAsset = Resources.Load("Data/Database/ItemData") as TextAsset;
        var tsvStream = new MemoryStream(tsvTextAsset.bytes);
        var tsvStreamReader = new StreamReader(tsvStream);
        var tsvText = tsvStreamReader.ReadToEnd();
        tsvStreamReader.Close();

        var lines = tsvText.Split('\n');
        var headerColumns = lines[0].Split('\t');
        itemDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(headerColumns);

        for (int i = 1, l = lines.Length; i < l; i++) {
            var line = lines[i];
            var columns = line.Split('\t');

            if(columns[0].Trim() == string.Empty) {
                continue;
            }

            var itemData = new ItemData();
            itemData.id = RetrieveDatabaseValue(ItemDatabase.ColumnId.Id, columns);
            itemData.name = itemData.RetrieveName();
            itemData.type = RetrieveDatabaseValue(ItemDatabase.ColumnId.Type, columns);
			itemData.action = RetrieveDatabaseValue(ItemDatabase.ColumnId.Action, columns);
			itemData.value1 = RetrieveDatabaseValue(ItemDatabase.ColumnId.Value1, columns);
			itemData.value2 = RetrieveDatabaseValue(ItemDatabase.ColumnId.Value2, columns);
            // Description must be built last, because it reads action, value1 and value2. A stat
            // item whose value2 is not an integer throws here and stops the load.
            itemData.description = RetrieveItemDescription(itemData);

            // When an id repeats, the first row is kept and later rows are only logged.
            if (!itemDataDictionary.ContainsKey(itemData.id)) {
                itemDataDictionary.Add(itemData.id, itemData);
            } else {
                Debug.LogError("Item database already contains item with Id: " + itemData.id);
            }
        }
    }

    static string RetrieveDatabaseValue(string valueId, string[] values) {
        return values[itemDataColumnIdDictionary[valueId]].Trim();
    }

    /// <summary>
    /// Requires CreateDatabase to have run, because it reads the dictionary without a null check.
    /// It updates the cached objects in place.
    /// </summary>
    static public void UpdateNameAndDescription() {
        foreach(KeyValuePair<string, ItemData> item in itemDataDictionary) {
            item.Value.name = LocalisationManager.Retrieve(item.Value.id + "Name");
            item.Value.description = RetrieveItemDescription(item.Value);
        }
    }

    /// <summary>
    /// Returns the shared cached instance; unknown ids log an error and return null, so callers
    /// must check the result.
    /// </summary>
    static public ItemData RetrieveItemData(string itemId) {
        if (itemDataDictionary == null) {
            CreateDatabase();
        }

        if (itemDataDictionary.ContainsKey(itemId)) {
            return itemDataDictionary[itemId];
        } else {
            Debug.LogError("ITEM DATABASE DOESN'T CONTAIN ITEM WITH ID: " + itemId);
            return null;
        }
    }

    static public List<ItemData> RetrieveItemDataList() {
        if (itemDataDictionary == null) {
            CreateDatabase();
        }

		// Builds a new list on each call, holding the same cached ItemData objects.
		return new List<ItemData>(itemDataDictionary.Values);
    }

	/// <summary>
	/// Chooses a template by action. Any action not matched below, such as support, falls to the
	/// text under the item id plus Desc.
	/// </summary>
	static string RetrieveItemDescription(ItemData itemData) {
		var description = "";
		if(itemData.action == ItemActionId.stat) {
			var statName = LocalisationManager.Retrieve(itemData.value1);
			// Positive bonuses get a plus sign and the positive colour, so 3 gives +3. Zero and
			// negatives take the else branch through Mathf.Abs: -2 gives -2, and 0 gives -0 in the
			// negative colour.
			var abilityBonus = int.Parse(itemData.value2);
			string abilityBonusText;
			Color abilityBonusColor;
			if(abilityBonus > 0) {
				abilityBonusColor = ColorPalette.StatPositiveBonusColor;
				abilityBonusText = "+" + abilityBonus;
			} else {
				abilityBonusColor = ColorPalette.StatNegativeBonusColor;
				abilityBonusText = "-" + Mathf.Abs(abilityBonus);
			}

			Color statColor = ColorPalette.orange;
			// SP and AP stats, in either their max or current form, get their own colours; any
			// other stat stays orange.
			if(itemData.value1 == "maxSP" || itemData.value1 == "sp") {
				statColor = ColorPalette.SP;
			} else if(itemData.value1 == "maxAP" || itemData.value1 == "ap") {
				statColor = ColorPalette.AP;
			}

			// The template carries #stat and #value markers. Replace leaves the text unchanged
			// when a marker is absent.
			description = LocalisationManager.Retrieve("statDescription");
			description = description.Replace("#stat", "<color=#" + ColorPalette.ColorToHex(statColor) + ">" + statName + "</color>");
			description = description.Replace("#value", "<color=#" + ColorPalette.ColorToHex(abilityBonusColor) + ">" + abilityBonusText + "</color>");

		} else if(itemData.action == ItemActionId.ability) {
			// value1 holds an ability id, so its name key is that id plus Name, the same key
			// AbilityData uses.
			var abilityName = LocalisationManager.Retrieve(itemData.value1 + "Name");
			description = LocalisationManager.Retrieve("learnDescription");

			description = description.Replace("#ability", "<color=#" + ColorPalette.ColorToHex(ColorPalette.lightGrey) + ">" + abilityName + "</color>");
		} else if(itemData.action == ItemActionId.status) {
			var statusName = LocalisationManager.Retrieve(itemData.value1 + "Name");
			description = LocalisationManager.Retrieve("inflictDescription");
			description = description.Replace("#status", "<color=#" + ColorPalette.ColorToHex(ColorPalette.pink) + ">" + statusName + "</color>");
		} else if(itemData.action == ItemActionId.protection) {
			var statusName = LocalisationManager.Retrieve(itemData.value1 + "Name");
			description = LocalisationManager.Retrieve("protectionDescription");
			description = description.Replace("#status", "<color=#" + ColorPalette.ColorToHex(ColorPalette.pink) + ">" + statusName + "</color>");
		} else if (itemData.action == ItemActionId.mod) {
            // value2 is a fraction read with the invariant culture, so a dot is the separator in
            // every locale. These number styles allow no sign: 0.25 parses and shows as 25%, while
            // -0.25 throws FormatException.
            var value = float.Parse(itemData.value2, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
            var resourceName = LocalisationManager.Retrieve(itemData.value1);
            // Floors rather than rounds, so 0.255 shows as 25%.
            var valueString = Mathf.FloorToInt(value * 100) + "%";
            Color resourceColor = ColorPalette.orange;
            if(itemData.value1 == ItemModType.sp) {
                resourceColor = ColorPalette.SP;
            } else if(itemData.value1 == ItemModType.ap) {
                resourceColor = ColorPalette.AP;
            } else if(itemData.value1 == ItemModType.tp) {
                resourceColor = ColorPalette.TP;
            }
            // Mod items use their own template under the item id plus Desc, filled in through the
            // #value and #resource markers.
            description = LocalisationManager.Retrieve(itemData.id + "Desc");
            description = description.Replace("#value", "<color=#" + ColorPalette.ColorToHex(ColorPalette.green) + ">" + valueString + "</color>");
            description = description.Replace("#resource", "<color=#" + ColorPalette.ColorToHex(resourceColor) + ">" + resourceName + "</color>");
        } else {
			description = LocalisationManager.Retrieve(itemData.id + "Desc");
		}

        return description;
    }
}
