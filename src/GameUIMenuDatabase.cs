/*
 * Holds UI prefab and status-sprite references set on the single scene instance and hands them
 * out. Other classes instantiate menus from the prefab fields through Instance, while the static
 * helpers load a few overlays by Resources path instead. RetrieveStatusIcon maps a status effect
 * to its sprite, and the Header attributes only group the fields in the Unity inspector.
 */
using UnityEngine;

public class GameUIMenuDatabase : Singleton<GameUIMenuDatabase> {

	[Header("MENUS")]
	public GameObject checkMenuPrefab;
	public GameObject okMenuPrefab;
	public GameObject teamMenuPrefab;
	public GameObject scorecardPrefab;
	public GameObject scorecardBasePrefab;
	public GameObject conversationMenuPrefab;
	public GameObject playerActionMenuPrefab;
	public GameObject pkActionMenuPrefab;

	[Header("OVERLAYS")]
    public GameObject fadeMenuOverlayPrefab;
	public GameObject foulCardOverlayPrefab;
	public GameObject abilityOverlayPrefab;
	public GameObject offsideCardOverlayPrefab;
	public GameObject fullTimeOverlayPrefab;
	public GameObject pkPlayerListOverlayPrefab;
	public GameObject pkShootOutOverlayPrefab;
	public GameObject matchOutcomeExperienceOverlayPrefab;
	public GameObject matchOutcomeSideObjectivesOverlayPrefab;
    public GameObject turnOverlayPrefab;
    public GameObject passGamepadOverlayPrefab;
    public GameObject matchObjectivesOverlayPrefab;
    public GameObject winLoseOverlayPrefab;

	[Header("SCENES")]
	public GameObject shootSceneOverlayPrefab;
	public GameObject tackleSceneOverlayPrefab;
	public GameObject blockSceneOverlayPrefab;
	public GameObject saveSceneOverlayPrefab;
    public GameObject goalSceneOverlayPrefab;
    public GameObject ballHitPostSceneOverlayPrefab;

	[Header("CONTAINERS")]
	public GameObject changeFormationContainerPrefab;

	[Header("ICONS")]
	public Sprite freezeIcon;
    public Sprite poisonIcon;
    public Sprite sleepIcon;
    public Sprite tiredIcon;
    public Sprite paralysisIcon;
    public Sprite silenceIcon;
    public Sprite deathIcon;
    public Sprite nakedIcon;
    public Sprite regenIcon;
	public Sprite invisibleIcon; 
    public Sprite hasteIcon;

	[Header("DEBUG")]
	public GameObject successRateMenu;

    /// <summary>
    /// Each call loads the prefab from a Resources path and creates a new instance; GetComponent
    /// returns null if that prefab lacks the component, and a wrong path leaves the loaded prefab
    /// null so Instantiate fails.
    /// </summary>
    public static ItemListMenu instantiateItemListMenu(){
    	GameObject t = Resources.Load<GameObject>("Menus/ItemListMenu");
    	return GameObject.Instantiate(t).GetComponent<ItemListMenu>();
    }
    public static VSOverlay instantiateVSOverlay(){
    	GameObject t = Resources.Load<GameObject>("Menus/GameUI/VSOverlay");
    	return GameObject.Instantiate(t).GetComponent<VSOverlay>();
    }
    public static GoalOverlay instantiateGoalOverlay(){
    	GameObject t = Resources.Load<GameObject>("Menus/GameUI/GoalOverlay");
    	return GameObject.Instantiate(t).GetComponent<GoalOverlay>();
    }
    public static ChangeFormationOverlay instantiateChangeFormationOverlay(){
        GameObject t = Resources.Load<GameObject>("Menus/GameUI/ChangeFormationOverlay");
        return GameObject.Instantiate(t).GetComponent<ChangeFormationOverlay>();
    }

    /// <summary>
    /// Any status value not listed falls back to freezeIcon, so the switch itself never yields
    /// nothing, though a sprite field left unassigned in the inspector still comes back null.
    /// </summary>
    public Sprite RetrieveStatusIcon(StatusEffect status) {
        switch(status) {
            case StatusEffect.Freeze: return freezeIcon; 
            case StatusEffect.Poison: return poisonIcon;
            case StatusEffect.Sleep: return sleepIcon;
            case StatusEffect.Tired: return tiredIcon;
            case StatusEffect.Paralysis: return paralysisIcon;
            case StatusEffect.Silence: return silenceIcon;
            case StatusEffect.Death: return deathIcon;
            case StatusEffect.Naked: return nakedIcon;
            case StatusEffect.Regen: return regenIcon;
            case StatusEffect.Invisible: return invisibleIcon;
            case StatusEffect.Haste: return hasteIcon;
            default: return freezeIcon;
        }
    }
}
