using UnityEngine;

public class MenuManager {

	public static StoryModeMenu instantiateStoryModeMenu() {
		GameObject menuResource = Resources.Load("Menus/StoryModeMenu") as GameObject;
		GameObject menuPrefab = MonoBehaviour.Instantiate(menuResource) as GameObject;
		return menuPrefab.GetComponent<StoryModeMenu>();
	}

	public static OptionsMenu instantiateOptionsMenu() {
		GameObject menuResource = Resources.Load("Menus/OptionsMenu") as GameObject;
		GameObject menuPrefab = MonoBehaviour.Instantiate(menuResource) as GameObject;
		return menuPrefab.GetComponent<OptionsMenu>();
	}

	public static LoadGameMenu instantiateLoadGameMenu() {
		GameObject menuResource = Resources.Load("Menus/LoadGameMenu") as GameObject;
		GameObject menuPrefab = MonoBehaviour.Instantiate(menuResource) as GameObject;
		return menuPrefab.GetComponent<LoadGameMenu>();
	}

	public static CreditsMenu instantiateCreditsMenu() {
		GameObject menuResource = Resources.Load("Menus/CreditsMenu") as GameObject;
		GameObject menuPrefab = MonoBehaviour.Instantiate(menuResource) as GameObject;
		return menuPrefab.GetComponent<CreditsMenu>();
	}

	public static DebugMenu instantiateDebugMenu() {
		GameObject menuResource = Resources.Load("Debug/DebugMenu") as GameObject;
		GameObject menuPrefab = MonoBehaviour.Instantiate(menuResource) as GameObject;
		return menuPrefab.GetComponent<DebugMenu>();
	}
}
