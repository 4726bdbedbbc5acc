/*
 * Singleton holding the menu sprites and prefabs assigned in the Unity inspector, grouped by
 * header into general menus, league, tournament and debug. Four helper methods instantiate a
 * prefab without a parent and return its menu component. If the prefab lacks that component,
 * GetComponent returns null. Other prefabs are read directly by their callers as fields. A prefab
 * left unassigned makes its Instantiate call fail, so every prefab used at runtime must be
 * assigned.
 */
using UnityEngine;

public class UIMenuDatabase : Singleton<UIMenuDatabase> {

	/// <summary>
	/// Sprites for a menu box in its normal and highlighted states.
	/// </summary>
	[Header("SPRITES")]
	public Sprite normalMenuBox = null;                     // Normal menu box image
	public Sprite highlightedMenuBox = null;                // Highlighted menu box image

	/// <summary>
	/// Prefabs for general and out-of-match menus.
	/// </summary>
	[Header("MENUS")]

    public GameObject fadeMenuPrefab = null;
	public GameObject loadingMenuPrefab = null;

    public GameObject playerListMenuPrefab = null; 
    public GameObject managePlayerListMenuPrefab = null;
    public GameObject playerEquipMenuPrefab = null; 
    public GameObject preQuickMatchMenuPrefab = null; 
    public GameObject mainMenuPrefab = null;                // Main game menu
    public GameObject storyModeMenuPrefab = null;           // Story mode menu
    public GameObject arcadeModeMenuPrefab = null;          // Arcade mode menu
    public GameObject createTeamMenuPrefab = null;          // Create Team menu
    public GameObject keyboardMenuPrefab = null;            // Keyboard menu
    public GameObject okMenuPrefab = null;                  // OK menu
	public GameObject checkMenuPrefab = null;               // Check menu
    public GameObject formationMenuPrefab = null;
    public GameObject changeFormationMenuPrefab = null;
    public GameObject changeFormationPlayerPrefab = null;
    public GameObject customiseCharacterMenuPrefab = null;
    public GameObject conversationMenuPrefab = null;
    public GameObject changeFormationContainerPrefab = null;
    public GameObject matchMenuPrefab = null;
    public GameObject loadCompetitionMenuPrefab = null;

    /// <summary>
    /// Prefabs for league screens.
    /// </summary>
    [Header("LEAGUE")]
    public GameObject leagueCreateMenuPrefab = null;
    public GameObject leagueMenuPrefab = null;
    public GameObject leagueNextMatchMenuPrefab = null;
    public GameObject leagueTableMenuPrefab = null;

    /// <summary>
    /// Prefabs for tournament screens.
    /// </summary>
    [Header("TOURNAMENT")]
    public GameObject tournamentCreateMenuPrefab = null;
    public GameObject tournamentMenuPrefab = null;
    public GameObject tournamentDrawMenuPrefab = null;
    public GameObject tournamentNextMatchMenuPrefab = null;
    public GameObject tournamentEndMenuPrefab = null;

    /// <summary>
    /// Prefab for a debug list menu, typed as its component rather than as a GameObject.
    /// </summary>
    [Header("DEBUG")]
    public DebugItemListMenu debugItemListMenuPrefab = null;


	/// <summary>
	/// Each call creates a new, independent fade menu instance.
	/// </summary>
	public FadeMenu InstantiateFadeMenu() {
		return Object.Instantiate (this.fadeMenuPrefab).GetComponent<FadeMenu> ();
	}

	public LoadingMenu InstantiateLoadingMenu() {
		return Object.Instantiate (this.loadingMenuPrefab).GetComponent<LoadingMenu> ();
	}

	public FormationMenu InstantiateFormationMenu() {
		return Object.Instantiate (this.formationMenuPrefab).GetComponent<FormationMenu> ();
	}

	public ChangeFormationMenu InstantiateChangeFormationMenu() {
		return Object.Instantiate (this.changeFormationMenuPrefab).GetComponent<ChangeFormationMenu> ();
	}

}
