/*
 * Static factories that each load a menu prefab by its Resources path, create a new copy on every
 * call and return that copy's menu component. Repeated calls therefore create further instances.
 * The debug menu is loaded from the Debug folder and the others from Menus.
 */
using UnityEngine;

public class MenuManager {

	public static StoryModeMenu instantiateStoryModeMenu() {
		GameObject menuResource = Resources.Load("Menus/StoryModeMenu") as GameObject;
		return MonoBehaviour.Instantiate(menuResource).GetComponent<StoryModeMenu>();
	}

	public static OptionsMenu instantiateOptionsMenu() {
		GameObject menuResource = Resources.Load("Menus/OptionsMenu") as GameObject;
		return MonoBehaviour.Instantiate(menuResource).GetComponent<OptionsMenu>();
	}

	public static LoadGameMenu instantiateLoadGameMenu() {
		GameObject menuResource = Resources.Load("Menus/LoadGameMenu") as GameObject;
		return MonoBehaviour.Instantiate(menuResource).GetComponent<LoadGameMenu>();
	}

	public static CreditsMenu instantiateCreditsMenu() {
		GameObject menuResource = Resources.Load("Menus/CreditsMenu") as GameObject;
		return MonoBehaviour.Instantiate(menuResource).GetComponent<CreditsMenu>();
	}

	public static DebugMenu instantiateDebugMenu() {
		GameObject menuResource = Resources.Load("Debug/DebugMenu") as GameObject;
		return MonoBehaviour.Instantiate(menuResource).GetComponent<DebugMenu>();
	}
}
