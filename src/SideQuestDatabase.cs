/*
 * Loads side quest rows from a tab-separated resource into a static cache keyed by quest id, once,
 * and serves a match's quests by building their ids from the match id and a running number. Each
 * row becomes a SideQuestData whose description is localised during loading. Because each such
 * object subscribes to language changes, the cached quests keep their text current.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;

public class SideQuestDatabase {

	private static Dictionary<string, int> sideQuestDataColumnIdDictionary;
	private static Dictionary<string, SideQuestData> sideQuestDataDictionary;
	
	public static void CreateDatabase(){
		if (sideQuestDataDictionary != null) {
			return;
		}
		
		sideQuestDataDictionary = new Dictionary<string, SideQuestData> ();
		
		TextAsset rawData = Resources.Load ("Data/Database/SideQuestData") as TextAsset;
		Stream rawDataStream = new MemoryStream (rawData.bytes);
		StreamReader reader = new StreamReader (rawDataStream);
		string txt = reader.ReadToEnd();
		reader.Close ();
		
		string[] lines = txt.Split ('\n');
		string[] columns = lines [0].Split ('\t');
		
		sideQuestDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList (columns);
		
		int length = lines.Length;
		for (int i=1; i<length; i++) {
			string currentLine = lines [i];
			
			string[] values = currentLine.Split ('\t');
			
			if (values [0].Trim () == string.Empty) {
				continue;		
			}
			
			SideQuestData sideQuestData = new SideQuestData();
			
			sideQuestData.id = RetrieveDatabaseValue(ColumnId.Id, values);
			// int.Parse throws on an empty or non-numeric cell, so every numeric column needs a
			// value in every row.
			sideQuestData.index = int.Parse (RetrieveDatabaseValue(ColumnId.Index, values));
			sideQuestData.intValue = int.Parse(RetrieveDatabaseValue(ColumnId.IntValue, values));
			sideQuestData.stringValue = RetrieveDatabaseValue(ColumnId.StringValue, values);
			
			string typeString = RetrieveDatabaseValue(ColumnId.Type, values);
			// Enum.Parse is case-sensitive here and throws if the cell names no Type member.
			sideQuestData.type = (SideQuestData.Type)System.Enum.Parse(typeof(SideQuestData.Type), typeString);
			// Must come after the type, intValue and stringValue assignments, because
			// RetrieveDescription reads all three.
			sideQuestData.desc = sideQuestData.RetrieveDescription();
			sideQuestData.itemId1 = RetrieveDatabaseValue(ColumnId.ItemId1, values);
			sideQuestData.itemCount1 = int.Parse (RetrieveDatabaseValue(ColumnId.ItemCount1, values));
			
			sideQuestData.itemId2 = RetrieveDatabaseValue(ColumnId.ItemId2, values);
			sideQuestData.itemCount2 = int.Parse (RetrieveDatabaseValue(ColumnId.ItemCount2, values));
			
			// A duplicate id is logged, and the first row with that id is kept.
			if (sideQuestDataDictionary.ContainsKey(sideQuestData.id)){
				Debug.LogError("SIDE QUEST DATABASE ALREADY CONTAINS ID: "+sideQuestData.id);
			} else {
				sideQuestDataDictionary.Add(sideQuestData.id, sideQuestData);
			}
		}
	}
	
	private static string RetrieveDatabaseValue(string valueId, string[] values){
		return values [sideQuestDataColumnIdDictionary [valueId]].Trim ();
	}
	
	public class ColumnId{
		public static string Id = "Id";
		public static string Index = "Index";
		public static string Type = "Type";
		public static string IntValue = "IntValue";
		public static string StringValue = "StringValue";
		public static string ItemId1 = "ItemId_1";
		public static string ItemCount1 = "ItemCount_1";
		public static string ItemId2 = "ItemId_2";
		public static string ItemCount2 = "ItemCount_2";
	}
	
	public static List<SideQuestData> RetrieveSideQuestDataList(string matchId){
		// CreateDatabase returns at once when the cache already exists, so calling it on every
		// request reloads nothing.
		CreateDatabase();
		List<SideQuestData> sideQuestDataList = new List<SideQuestData> ();

		for (int i=1; i<=GameConfig.numSideQuestsInAMatch; i++) {
			// Ids run from 1 to numSideQuestsInAMatch: match id M1 with a count of 3 gives
			// SideQuest_M1_1 to SideQuest_M1_3.
			string id = "SideQuest_"+matchId+"_"+i;
			if (sideQuestDataDictionary.ContainsKey(id)){
				sideQuestDataList.Add(sideQuestDataDictionary[id]);
			} else {
				// A missing id is logged and skipped, so the list can hold fewer than
				// numSideQuestsInAMatch entries. The entries are the shared cached objects.
				Debug.LogError("SIDE QUEST DATABASE DOESN'T HAVE A SIDEQUEST WITH THE ID: "+id);
			}
		}

		return sideQuestDataList;
	}
}
