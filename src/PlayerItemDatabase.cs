/*
 * Loads a tab-separated resource that links players to items into a static cache, grouping item
 * ids under each player id in file order. The cache is built on the first request, and the header
 * row supplies the column index for each named field.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;

public class PlayerItemData{
	public string playerId;
	public string itemId;
	public string itemTypeId;
}

public class PlayerItemDatabase {

	private static Dictionary<string, int> playerItemDataColumnIdDictionary;
	private static Dictionary<string, List<string>> playerItemDictionary;
	
	public static void CreateDatabase(){
		if (playerItemDictionary != null) {
			return;
		}
		
		playerItemDictionary = new Dictionary<string, List<string>> ();

		TextAsset rawData = Resources.Load ("Data/Database/PlayerItemData") as TextAsset;
		Stream rawDataStream = new MemoryStream (rawData.bytes);
		StreamReader reader = new StreamReader (rawDataStream);
		string txt = reader.ReadToEnd();
		reader.Close ();
		
		string[] lines = txt.Split ('\n');
		string[] columns = lines [0].Split ('\t');
		
		playerItemDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList (columns);
		
		int length = lines.Length;
		for (int i=1; i<length; i++) {
			string currentLine = lines [i];
			
			string[] values = currentLine.Split ('\t');
			
			// Rows with a blank first cell, such as an empty final line, are skipped.
			if (values [0].Trim () == string.Empty) {
				continue;		
			}

			string playerId = RetrieveDatabaseValue(ColumnId.PlayerId, values);
			string itemId = RetrieveDatabaseValue(ColumnId.ItemId, values);

			// The first row for a player creates its list and later rows append to it, so a
			// repeated item id is added again.
			if (!playerItemDictionary.ContainsKey(playerId)){
				playerItemDictionary.Add(playerId, new List<string>());
			}

			playerItemDictionary[playerId].Add(itemId);
		}
	}
	
	private static string RetrieveDatabaseValue(string valueId, string[] values){
		return values [playerItemDataColumnIdDictionary [valueId]].Trim ();
	}
	
	public class ColumnId{
		public static string PlayerId = "PlayerId";
		public static string ItemId = "ItemId";
	}
	
	public static List<string> RetrievePlayerItemIdList(string playerId){
		if (playerItemDictionary == null) {
			CreateDatabase();
		}
		
		if (playerItemDictionary.ContainsKey (playerId)) {
			// Returns the cached list itself, so changes made by the caller persist for every
			// later lookup. An unknown player gets a new empty list instead of null.
			return playerItemDictionary[playerId];
		} else {
			return new List<string>();
		}
	}
}
