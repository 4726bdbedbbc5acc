/*
 * Story-mode load screen with three fixed save slots, GameSave01 to GameSave03, each shown by a
 * LoadGameItem. A slot without data opens team creation, and a slot with data opens the story mode
 * menu. In both cases the slot id is first written to GameConfig.gameSaveId. Deleting writes the
 * id there too, disables this menu and shows a yes/no CheckMenu; a yes redraws the slot as a new
 * game and removes its data. Listeners are attached on Init and on activation, and detached on
 * deactivation.
 */
using UnityEngine;

public class LoadGameMenu : UIMenu 
{
	public LoadGameItem[] loadGameButtonList;
	public PadButton backButton;
	public UnityEngine.UI.Text title;

	private int deleteIndex;
	private CheckMenu checkMenu;
	
	public void Init ()
	{
		title.text = LocalisationManager.Retrieve ("loadGame").ToUpper ();

		// Indexes 0 to 2 are used directly, so loadGameButtonList needs at least three items.
		loadGameButtonList [0].title.text = LocalisationManager.Retrieve ("saveData").ToUpper () + " 01";
		loadGameButtonList [1].title.text = LocalisationManager.Retrieve ("saveData").ToUpper () + " 02";
		loadGameButtonList [2].title.text = LocalisationManager.Retrieve ("saveData").ToUpper () + " 03";

		initButtonList ();
		addListeners ();

		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper ());
		backButton.onClick += OnBackButtonClick;

		SetInitialSelectedUIElement (loadGameButtonList [0].loadDataButton.gameObject);
	}

	public override void SetMenuActive (bool isActive)
	{
		base.SetMenuActive (isActive);

		if (isActive) 
		{
			initButtonList ();
			addListeners ();
		}
		else 
		{
			removeListeners ();
		}
	}

	private void initButtonList ()
	{
		// A slot counts as new when no game data exists under its id.
		loadGameButtonList [0].Init (!GameDataManager.Instance.CheckGameDataExists("GameSave01"), "GameSave01");
		loadGameButtonList [1].Init (!GameDataManager.Instance.CheckGameDataExists("GameSave02"), "GameSave02");
		loadGameButtonList [2].Init (!GameDataManager.Instance.CheckGameDataExists("GameSave03"), "GameSave03");
	}

	private void addListeners ()
	{
		loadGameButtonList [0].loadDataButton.onClick += onLoadGame01ButtonClick;
		loadGameButtonList [1].loadDataButton.onClick += onLoadGame02ButtonClick;
		loadGameButtonList [2].loadDataButton.onClick += onLoadGame03ButtonClick;
		
		// Delete handlers are attached only for slots with data. removeListeners detaches all
		// three, and removing a handler that was never added changes nothing.
		if (!loadGameButtonList [0].isNewGame) loadGameButtonList [0].deleteDataButton.onClick += onDeleteGame01ButtonClick;
		if (!loadGameButtonList [1].isNewGame) loadGameButtonList [1].deleteDataButton.onClick += onDeleteGame02ButtonClick;
		if (!loadGameButtonList [2].isNewGame) loadGameButtonList [2].deleteDataButton.onClick += onDeleteGame03ButtonClick;
	}

	private void removeListeners ()
	{
		loadGameButtonList [0].loadDataButton.onClick -= onLoadGame01ButtonClick;
		loadGameButtonList [1].loadDataButton.onClick -= onLoadGame02ButtonClick;
		loadGameButtonList [2].loadDataButton.onClick -= onLoadGame03ButtonClick;
		
		loadGameButtonList [0].deleteDataButton.onClick -= onDeleteGame01ButtonClick;
		loadGameButtonList [1].deleteDataButton.onClick -= onDeleteGame02ButtonClick;
		loadGameButtonList [2].deleteDataButton.onClick -= onDeleteGame03ButtonClick;
	}

	private void setButtonListActive (bool isActive)
	{
		loadGameButtonList [0].loadDataButton.SetActive(isActive);
		loadGameButtonList [1].loadDataButton.SetActive(isActive);
		loadGameButtonList [2].loadDataButton.SetActive(isActive);

		loadGameButtonList [0].deleteDataButton.SetActive(isActive);
		loadGameButtonList [1].deleteDataButton.SetActive(isActive);
		loadGameButtonList [2].deleteDataButton.SetActive(isActive);

		backButton.SetActive (isActive); 
	}

	private void onLoadGame01ButtonClick ()
	{
		loadGameSave ("GameSave01", loadGameButtonList [0].isNewGame);
	}

	private void onLoadGame02ButtonClick ()
	{
		loadGameSave ("GameSave02", loadGameButtonList [1].isNewGame);
	}
	
	private void onLoadGame03ButtonClick ()
	{
		loadGameSave ("GameSave03", loadGameButtonList [2].isNewGame);
	}

	private void onDeleteGame01ButtonClick ()
	{
		// deleteIndex records which item to redraw if the deletion is confirmed.
		deleteIndex = 0;
		deleteGameSave ("GameSave01");
	}

	private void onDeleteGame02ButtonClick ()
	{
		deleteIndex = 1;
		deleteGameSave ("GameSave02");
	}

	private void onDeleteGame03ButtonClick ()
	{
		deleteIndex = 2;
		deleteGameSave ("GameSave03");
	}

	private void loadGameSave (string gameSaveId, bool isNewGame)
	{
		GameConfig.gameSaveId = gameSaveId;

		if (isNewGame) 
		{
			App.Instance.showCreateTeamMenu ();
		}
		else 
		{
			App.Instance.ShowStoryModeMenu(false);
		}
	}

	private void deleteGameSave (string gameSaveId)
	{
		// Sets the save id so the yes handler knows which data to delete. The id stays set if the
		// player answers no.
		GameConfig.gameSaveId = gameSaveId;

		SetMenuEnabled(false);
		// Hides the slot and back buttons while the dialog is shown, so only the dialog takes
		// input.
		setButtonListActive (false);

		checkMenu = Instantiate(UIMenuDatabase.Instance.checkMenuPrefab).GetComponent<CheckMenu>();
		checkMenu.Show (LocalisationManager.Retrieve("wantToDelete").ToUpper());
		checkMenu.OnYesClick += onYesButtonClick;
		checkMenu.OnNoClick += onNoButtonClick;
	}
	
	private void onYesButtonClick ()
	{
		checkMenu.OnYesClick -= onYesButtonClick;
		checkMenu.OnNoClick -= onNoButtonClick;
		Destroy (checkMenu.gameObject);

		SetMenuEnabled(true);
		setButtonListActive (true);

		// Redraws the slot as a new game, then deletes the data under the id stored by
		// deleteGameSave.
		loadGameButtonList[deleteIndex].Init(true, GameConfig.gameSaveId);
		GameDataManager.Instance.DeleteGameData (GameConfig.gameSaveId);
	}

	private void onNoButtonClick ()
	{
		checkMenu.OnYesClick -= onYesButtonClick;
		checkMenu.OnNoClick -= onNoButtonClick;
		Destroy (checkMenu.gameObject);
		
		SetMenuEnabled (true);
		setButtonListActive (true);
	}

	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}
}
