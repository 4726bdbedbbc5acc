/*
 * Describes one player: identity, position, appearance, board positions, and names stored in two
 * languages. The name properties choose the Japanese or the regular pair on every read, based on
 * the language currently set on LanguageManager, so displayed names follow language changes
 * without rebuilding the object. A database loader fills instances and hands them out through the
 * copy constructor. ReloadData later refreshes names and looks from saved user data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerConfig {

	public const string CaptainFirstName = "Yukio";
	public const string CaptainLastName = "Shinozuka";

	public const string CaptainFirstNameJapanese = "ゆきお";
	public const string CaptainLastNameJapanese = "しのずか";

	public string id;
	public string position;
	public Color skinColor;
	public Color hairColor;
	public string hairId;
	public string faceId;
	public bool canBeEdited;
	public SquareIndex startPositionIndex;
	public SquareIndex regularPositionIndex;
	public string formationPositionId;

	public PlayerCondition playerCondition;

	private string firstNameRegular;
	private string lastNameRegular;
	
	private string firstNameJapanese;
	private string lastNameJapanese;
	
	public PlayerConfig(string firstNameRegular, string lastNameRegular, string firstNameJapanese, string lastNameJapanese){		
		this.firstNameRegular = firstNameRegular;
		this.lastNameRegular = lastNameRegular;
		
		this.firstNameJapanese = firstNameJapanese;
		this.lastNameJapanese = lastNameJapanese;
	}
	
	/// <summary>
	/// Copies id, position, both name pairs and the appearance fields. The position indices,
	/// formation position id and player condition stay at their defaults, so the caller must set
	/// them.
	/// </summary>
	public PlayerConfig(PlayerConfig playerConfig){
		id = playerConfig.id;
		position = playerConfig.position;

		firstNameRegular = playerConfig.firstNameRegular;
		lastNameRegular = playerConfig.lastNameRegular;
		firstNameJapanese = playerConfig.firstNameJapanese;
		lastNameJapanese = playerConfig.lastNameJapanese;

		skinColor = playerConfig.skinColor;
		hairColor = playerConfig.hairColor;
		hairId = playerConfig.hairId;
		faceId = playerConfig.faceId;
		canBeEdited = playerConfig.canBeEdited;
	}

	public static string RetrieveCaptainFirstName(bool isJapanese){
		return isJapanese ? CaptainFirstNameJapanese : CaptainFirstName;
	}
	public static string RetrieveCaptainLastName(bool isJapanese){
		return isJapanese ? CaptainLastNameJapanese : CaptainLastName;
	}
	
	public string FullName{
		get {
			return FirstName + " " + LastName;
		}
	}
	
	public string ShortName{
		get {
			return FirstName;
		}
	}
	
	public string FirstName{
		get {
			return Singleton<LanguageManager>.Instance.currentLanguage == "Japanese" ?
				firstNameJapanese : firstNameRegular;
		}
	}
	
	public string LastName{
		get {
			return Singleton<LanguageManager>.Instance.currentLanguage == "Japanese" ?
				lastNameJapanese : lastNameRegular;
		}
	}

	/// <summary>
	/// Writes the same names into both language slots, so a custom name shows unchanged whichever
	/// language is active.
	/// </summary>
	public void UpdateName(string firstName, string lastName){
		firstNameRegular = firstName;
		lastNameRegular = lastName;
		
		firstNameJapanese = firstName;
		lastNameJapanese = lastName;
	}

	public SquareIndex RetrievePositionIndexByType(PositionType positionType){
		switch (positionType) {
		case PositionType.Initial:
			return startPositionIndex;

		case PositionType.Regular:
			return regularPositionIndex;

		// Any type other than Initial or Regular falls back to the start position.
		default:
			return startPositionIndex;
		}
	}

	public void ReloadData(string gameSaveId){
		PlayerConfig config = UserDataStore.RetrievePlayerConfig(gameSaveId, id);
		// The loaded config's FirstName and LastName are read through the current language, and
		// UpdateName then stores that pair in both slots.
		UpdateName(config.FirstName, config.LastName);
		skinColor = config.skinColor;
		hairColor = config.hairColor;
		hairId  = config.hairId;
		faceId = config.faceId;
	}

	public bool isGK{
		get {
			return position == PositionId.GK;
		}
	}

	public override string ToString ()
	{
		string map = (ShortName + " (" + position + ")");
		// Needs playerCondition to be set. The count check also keeps Substring(2) from running on
		// an empty fold. With statuses A and B the fold gives ", A, B", which is trimmed to "A,
		// B", so the result reads "Name (MF)[A, B]".
		if (playerCondition.statusManager.statusDictionary.Count > 0) {
			string statusString = playerCondition.statusManager.statusDictionary.
				Aggregate(string.Empty, (string a, KeyValuePair<StatusEffect, StatusController> b) => a + ", " + b.Value.Status).Substring(2);

			map += "[" + statusString + "]";
		}
		return map;
	}
}
