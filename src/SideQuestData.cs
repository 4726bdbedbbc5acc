/// <summary>
/// One side quest row. RetrieveDescription loads the localised text keyed by the type name plus
/// "Desc" and fills its placeholder from the quest's values: for ScoreGoals with intValue 3,
/// "#goals" becomes "3", while status and ability quests swap in the localised name of stringValue.
/// Each instance subscribes to language changes in its constructor and rebuilds desc when the
/// language changes.
/// </summary>
public class SideQuestData {

	public string id;
	public int index;

	public string desc;
	
	public Type type;
	
	public int intValue;
	public string stringValue;
	
	public string itemId1;
	public int itemCount1;
	
	public string itemId2;
	public int itemCount2;

	public string RetrieveDescription(){
		string baseLocalisedDesc = LocalisationManager.Retrieve (type + "Desc");

		if (type == Type.ScoreGoals) {
			return baseLocalisedDesc.Replace("#goals", intValue.ToString());
		} else if (type == Type.InflictStatus) {
			string localisedStatus = LocalisationManager.Retrieve(stringValue+"Name");
			return baseLocalisedDesc.Replace("#status", localisedStatus);
		} else if (type == Type.UseAbility || type == Type.ScoreWithAbility) {
			string localisedAbility = LocalisationManager.Retrieve(stringValue+"Name");
			return baseLocalisedDesc.Replace("#ability", localisedAbility);
		} else {
			return baseLocalisedDesc;
		}
	}

	public SideQuestData(){
		Singleton<LanguageManager>.Instance.OnChangeLanguage += HandleOnChangeLanguage;
	}

	void HandleOnChangeLanguage (string language)
	{
		desc = RetrieveDescription();
	}
	
	public enum Type{
		WinMatch,
		ScoreGoals,
		DontConcede,
		InflictStatus,
		DontUseAbilities,
		UseAbility,
		DontScoreFirst,
		DontScoreSecond,
		ScoreWithAbility,
		WinByPKShootOut
	}
}
