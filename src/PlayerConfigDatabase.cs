/*
 * Loads the player data table from a tab-separated text resource into a static cache keyed by
 * player id, on the first request. The header row becomes a column-name-to-index map, which
 * RetrieveDatabaseValue uses to read each cell, and every later row becomes a PlayerConfig.
 * RetrievePlayerConfig hands out copies, so callers can edit them without changing the cached
 * template.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;

public class PlayerConfigDatabase
{
	private static Dictionary<string, int> playerDataColumnIdDictionary;
	private static Dictionary<string, PlayerConfig> playerConfigDictionary;
	
	public static void CreateDatabase(){
		// A non-null dictionary marks the load as done. It is assigned before parsing starts, so a
		// later call returns here even if an earlier parse stopped partway.
		if (playerConfigDictionary != null) {
			return;
		}
		
		playerConfigDictionary = new Dictionary<string, PlayerConfig> ();
		
		TextAsset rawData = Resources.Load ("Data/Database/PlayerData") as TextAsset;
		Stream rawDataStream = new MemoryStream (rawData.bytes);
		StreamReader reader = new StreamReader (rawDataStream);
		string txt = reader.ReadToEnd();
		reader.Close ();
		
		// Lines are split on '\n' only. A trailing '\r' on Windows-style lines ends up in the last
		// cell, and the Trim in RetrieveDatabaseValue removes it.
		string[] lines = txt.Split ('\n');
		string[] columns = lines [0].Split ('\t');
		
		playerDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList (columns);
		
		int length = lines.Length;
		for (int i=1; i<length; i++) {
			string currentLine = lines [i];
			
			string[] values = currentLine.Split ('\t');
		
			// Rows whose first cell is blank, such as a trailing empty line, are skipped.
			if (values [0].Trim () == string.Empty) {
				continue;		
			}
			
			string firstNameRegular = RetrieveDatabaseValue(ColumnId.FirstNameRegular, values);
			string lastNameRegular = RetrieveDatabaseValue(ColumnId.LastNameRegular, values);
			string firstNameJapanese = RetrieveDatabaseValue(ColumnId.FirstNameJapanese, values);
			string lastNameJapanese = RetrieveDatabaseValue(ColumnId.LastNameJapanese, values);
			
			PlayerConfig playerData = new PlayerConfig(firstNameRegular, lastNameRegular, firstNameJapanese, lastNameJapanese);
			
			playerData.id = RetrieveDatabaseValue(ColumnId.Id, values);
			playerData.position = RetrieveDatabaseValue(ColumnId.Position, values);
			playerData.skinColor = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.SkinColour, values));
			playerData.faceId = RetrieveDatabaseValue(ColumnId.FaceId, values);
			playerData.hairColor = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.HairColour, values));
			playerData.hairId = RetrieveDatabaseValue(ColumnId.HairId, values);
			// bool.Parse accepts only True or False, in any case, and throws on anything else.
			playerData.canBeEdited = bool.Parse(RetrieveDatabaseValue(ColumnId.CanBeEdited, values));

			// When an id repeats, the first row is kept and later ones are dropped without any
			// log.
			if (!playerConfigDictionary.ContainsKey(playerData.id)){
				playerConfigDictionary.Add(playerData.id, playerData);
			}
		}
	}
	
	private static string RetrieveDatabaseValue(string valueId, string[] values){
		return values [playerDataColumnIdDictionary [valueId]].Trim ();
	}
	
	public class ColumnId{
		public static string Id = "Id";
		public static string FirstNameRegular = "FirstNameRegular";
		public static string LastNameRegular = "LastNameRegular";
		public static string FirstNameJapanese = "FirstNameJapanese";
		public static string LastNameJapanese = "LastNameJapanese";
		public static string Position = "Position";
		public static string SkinColour = "SkinColour";
		public static string FaceId = "FaceId";
		public static string HairColour = "HairColour";
		public static string HairId = "HairId";
		public static string CanBeEdited = "CanBeEdited";
	}
	
	public static PlayerConfig RetrievePlayerConfig(string playerId){
		if (playerConfigDictionary == null) {
			CreateDatabase();
		}
		
		if (playerConfigDictionary.ContainsKey (playerId)) {
			return new PlayerConfig(playerConfigDictionary[playerId]);
		} else {
			Debug.LogError ("Couldn't find player config with Id: "+playerId);
			return null;
		}
	}	
}
