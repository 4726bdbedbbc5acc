/*
 * Describes a team: identity, level range, home and away kit colours, emblem and user-team
 * details. Every instance subscribes to language changes in its constructor. On a change, non-user
 * teams reload their name from localisation under the key id plus "Name", while a user team keeps
 * the name it was given.
 */
using UnityEngine;


public class TeamConfig {

	public string id;
	public string name;
	public string captainId;
	public int level;
	public int maxLevel;
	public string gameMode;
	public string tournamentId;

	public float statModifier = 1;
	
	public string formationId;
	
	public Color kitColor1;
	public Color kitColor2;
	public Color kitColor3;
	
	public Color awayKitColor1;
	public Color awayKitColor2;
	public Color awayKitColor3;
	
	public string kitId;
	public EmblemData emblemData;
	
	public bool isUserTeam;
	public string userTeamSaveId;
	public string userName;

	public int arcadeTeamLevel;
	public int competitionMaxScore;

	public TeamConfig(){
		Singleton<LanguageManager>.Instance.OnChangeLanguage += HandleOnChangeLanguage;
	}

	void HandleOnChangeLanguage (string language)
	{
		if(!isUserTeam)
			name = RetrieveName();
	}

	public string RetrieveName(){
		return LocalisationManager.Retrieve (id + "Name");
	}

	public static TeamConfig NeutralTeamConfig{
		get{
			// Builds a new instance on every read, with all kit colours black, level 0 and the
			// standard kit.
			TeamConfig tc = new TeamConfig();
			
			tc.level = 0;
			tc.maxLevel = GameConfig.MaxLevel;
			
			tc.kitColor1 = ColorPalette.black;
			tc.kitColor2 = ColorPalette.black;
			tc.kitColor3 = ColorPalette.black;
			tc.awayKitColor1 = ColorPalette.black;
			tc.awayKitColor2 = ColorPalette.black;
			tc.awayKitColor3 = ColorPalette.black;
			
			tc.kitId = KitId.Kit01;

			return tc;
		}
	}
}
