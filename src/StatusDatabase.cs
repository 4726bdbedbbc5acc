/*
 * Loads status effect rules from a tab-separated resource into a static cache keyed by the
 * StatusEffect enum, building it the first time a status is requested. The header row maps column
 * names to indices, and each later row is parsed into a StatusData. RetrieveStatusData returns the
 * shared cached instance rather than a copy, so every caller sees any change made to it.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class StatusDatabase{
	private static Dictionary<string, int> statusDataColumnIdDictionary;
	private static Dictionary<StatusEffect, StatusData> statusDataDictionary;
	
	public static void CreateDatabase(){
		if (statusDataDictionary != null) {
			return;
		}
		
		statusDataDictionary = new Dictionary<StatusEffect, StatusData> ();
		
		TextAsset rawData = Resources.Load ("Data/Database/StatusData") as TextAsset;
		Stream rawDataStream = new MemoryStream (rawData.bytes);
		StreamReader reader = new StreamReader (rawDataStream);
		string txt = reader.ReadToEnd();
		reader.Close ();
		
		string[] lines = txt.Split ('\n');
		string[] columns = lines [0].Split ('\t');
		
		statusDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList (columns);
		
		int length = lines.Length;
		for (int i=1; i<length; i++) {
			string currentLine = lines [i];
			
			string[] values = currentLine.Split ('\t');
			
			if (values [0].Trim () == string.Empty) {
				continue;		
			}

			StatusData statusData = new StatusData();

			// The Id cell must match a StatusEffect member name exactly. Otherwise Enum.Parse
			// throws, and the rest of the table is not read.
			statusData.id = (StatusEffect) System.Enum.Parse
				(typeof(StatusEffect), RetrieveDatabaseValue(ColumnId.Id, values));
			statusData.canBeAnimated = bool.Parse (RetrieveDatabaseValue(ColumnId.CanBeAnimated, values));
			
			statusData.canMove = bool.Parse (RetrieveDatabaseValue(ColumnId.CanMove, values));
			statusData.canBlock = bool.Parse (RetrieveDatabaseValue(ColumnId.CanBlock, values));
			statusData.canReceivePass = bool.Parse (RetrieveDatabaseValue(ColumnId.CanReceivePass, values));
			
			statusData.canBeStunned = bool.Parse (RetrieveDatabaseValue(ColumnId.CanBeStunned, values));
			statusData.canBeTackledOrBattled = bool.Parse (RetrieveDatabaseValue(ColumnId.CanBeTackledOrBattled, values));
			
			statusData.canPerformAction = bool.Parse (RetrieveDatabaseValue(ColumnId.CanPerformAction, values));
			
			// numTurnsActive must be an integer; an empty cell makes int.Parse throw.
			statusData.numTurnsActive = int.Parse (RetrieveDatabaseValue(ColumnId.NumTurnsActive, values));
			statusData.isDisabling = bool.Parse (RetrieveDatabaseValue(ColumnId.IsDisabling, values));

			// With the invariant culture, "0.25" reads as a quarter on any device locale.
			// AllowDecimalPoint alone rejects a sign, an exponent or a thousands separator, so
			// "-0.5" throws.
			statusData.aiProbability = float.Parse (RetrieveDatabaseValue(ColumnId.AIProbability, values), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);

			// When a status id repeats, it is logged and the first row wins.
			if (!statusDataDictionary.ContainsKey(statusData.id)){
				statusDataDictionary.Add(statusData.id, statusData);
			} else {
				Debug.LogError("Status database already contains status with id: "+statusData.id);
			}
		}
	}
	
	private static string RetrieveDatabaseValue(string valueId, string[] values){
		return values [statusDataColumnIdDictionary [valueId]].Trim ();
	}
	
	/// <summary>
	/// Column header names; as a private nested class it can only be used inside this database.
	/// </summary>
	class ColumnId{
		public static string Id = "Id";
		public static string CanBeAnimated = "CanBeAnimated";
		public static string CanMove = "CanMove";
		public static string CanBlock = "CanBlock";
		public static string CanReceivePass = "CanReceivePass";
		public static string CanBeStunned = "CanBeStunned";
		public static string CanBeTackledOrBattled = "CanBeTackledOrBattled";
		public static string CanPerformAction = "CanPerformAction";
		public static string NumTurnsActive = "NumTurnsActive";
		public static string IsDisabling = "IsDisabling";
		public static string AIProbability = "AIProbability";
	}
	
	public static StatusData RetrieveStatusData(StatusEffect status){
		if (statusDataDictionary == null) {
			CreateDatabase();
		}
		
		if (statusDataDictionary.ContainsKey (status)) {
			return statusDataDictionary[status];
		} else {
			// An unknown status is logged and returns null, so callers must check the result
			// before reading its fields.
			Debug.LogError ("Status database doesn't contain status: "+status);
			return null;
		}
	}
}
