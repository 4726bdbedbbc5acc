/*
 * Loads each player's starting condition from a tab-separated resource into a static dictionary
 * keyed by player id, built once on the first lookup. Every row supplies a base level and eight
 * stats, stored under the same keys ParameterProgression uses. Lookups hand out copies, so the
 * cached rows stay exactly as loaded.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;

public class PlayerConditionDatabase
{
	private static Dictionary<string, int> playerConditionDataColumnIdDictionary;
	private static Dictionary<string, PlayerConditionData> playerConditionDataDictionary;
	
	public static void CreateDatabase(){
		// Returns at once when the dictionary already exists, so the resource is read only on the
		// first call.
		if (playerConditionDataDictionary != null) {
			return;
		}
		
		playerConditionDataDictionary = new Dictionary<string, PlayerConditionData> ();
		
		TextAsset rawData = Resources.Load ("Data/Database/PlayerConditionData") as TextAsset;
		Stream rawDataStream = new MemoryStream (rawData.bytes);
		StreamReader reader = new StreamReader (rawDataStream);
		string txt = reader.ReadToEnd();
		reader.Close ();
		
		string[] lines = txt.Split ('\n');
		string[] columns = lines [0].Split ('\t');
		
		// Maps each header name to its column position, so columns are found by name rather than
		// by order.
		playerConditionDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList (columns);
		
		int length = lines.Length;
		for (int i=1; i<length; i++) {
			string currentLine = lines [i];
			
			string[] values = currentLine.Split ('\t');
			
			// Skips rows whose first cell is blank, which also covers the empty string left after
			// a final newline.
			if (values [0].Trim () == string.Empty) {
				continue;		
			}
			
			PlayerConditionData playerConditionData = new PlayerConditionData ();
			
			playerConditionData.playerId = RetrieveDatabaseValue(ColumnId.PlayerId, values);
			// int.Parse throws FormatException on an empty or non-numeric cell, which stops the
			// whole load.
			playerConditionData.baseLevel = int.Parse (RetrieveDatabaseValue(ColumnId.Level, values));
			// Stat keys are fixed strings matching ParameterProgression.LinearFunction, so
			// RetrieveDeltaProgressionParameter accepts each of them.
			playerConditionData.stats = new Dictionary<string, int>();
			playerConditionData.stats.Add("maxSP", int.Parse (RetrieveDatabaseValue(ColumnId.MaxSP, values)));
			playerConditionData.stats.Add("maxAP", int.Parse (RetrieveDatabaseValue(ColumnId.MaxAP, values)));
			playerConditionData.stats.Add("pass", int.Parse (RetrieveDatabaseValue(ColumnId.Pass, values)));
			playerConditionData.stats.Add("shoot", int.Parse (RetrieveDatabaseValue(ColumnId.Shoot, values)));
			playerConditionData.stats.Add("dribble", int.Parse (RetrieveDatabaseValue(ColumnId.Dribble, values)));
			playerConditionData.stats.Add("tackle", int.Parse (RetrieveDatabaseValue(ColumnId.Tackle, values)));
			playerConditionData.stats.Add("block", int.Parse (RetrieveDatabaseValue(ColumnId.Block, values)));
			playerConditionData.stats.Add("save", int.Parse (RetrieveDatabaseValue(ColumnId.Save, values)));
			
			// When a player id repeats, the first row is kept and later rows are dropped without a
			// log.
			if (!playerConditionDataDictionary.ContainsKey(playerConditionData.playerId)){
				playerConditionDataDictionary.Add(playerConditionData.playerId, playerConditionData);
			}
		}
	}
	
	/// <summary>
	/// Throws KeyNotFoundException for a header missing from the file, and IndexOutOfRangeException
	/// for a short row.
	/// </summary>
	private static string RetrieveDatabaseValue(string valueId, string[] values){
		return values [playerConditionDataColumnIdDictionary [valueId]].Trim ();
	}
	
	public class ColumnId{
		public static string PlayerId = "PlayerId";
		public static string Level = "Level";
		public static string MaxSP = "MaxSP";
		public static string MaxAP = "MaxAP";
		
		public static string Pass = "Pass";
		public static string Shoot = "Shoot";
		public static string Dribble = "Dribble";
		public static string Tackle = "Tackle";
		public static string Block = "Block";
		public static string Save = "Save";
	}
	
	/// <summary>
	/// Returns a new PlayerConditionData on each call through the copy constructor, so callers may
	/// change level, exp or stats freely. Unknown ids log an error and return null.
	/// </summary>
	public static PlayerConditionData RetrievePlayerConditionDataById(string playerId){
		if (playerConditionDataDictionary == null) {
			CreateDatabase();
		}
		
		if (playerConditionDataDictionary.ContainsKey (playerId)) {
			return new PlayerConditionData(playerConditionDataDictionary[playerId]);
		} else {
			Debug.LogError ("COULDN'T FIND PLAYER CONDITION DATA WITH PLAYER ID: "+playerId);
			return null;
		}
	}
}
