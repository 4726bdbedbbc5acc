/*
 * Shows one save slot, either as a new-game panel or as a summary of a saved game. The summary is
 * read from the user data store under the given save id: team name, captain name, current
 * tournament and round, and emblem. Init sets the isNewGame flag, and the menu reads it to choose
 * what a click does.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class LoadGameItem : MonoBehaviour 
{
	public Text title;
	public Text newGameTitle;
	public GameObject newGame;
	public GameObject loadGame;
	public Text teamName;
	public Text captainName;
	public Text tournamentNameLabel;
	public Text matchNameLabel;
	public EmblemBuilder emblemBuilder;
	public UIButton loadDataButton;
	public UIButton deleteDataButton;

	private bool _isNewGame;

	public void Init (bool isNewGame, string gameSaveId)
	{
		newGameTitle.text = LocalisationManager.Retrieve ("newGame").ToUpper ();
		_isNewGame = isNewGame;

		if (!isNewGame) 
		{
			// A Japanese language setting changes how captain names are read and which configured
			// names are passed in.
			bool isJapanLocalisation = LanguageManager.Instance.currentLanguage == "Japanese";

			string teamName = UserDataStore.RetrieveValue<string>(gameSaveId, UserDataIds.teamName);
			// The fourth argument is the configured captain first name for the current language.
			string captainFirstName = UserDataStore.RetrievePlayerName(gameSaveId, UserDataIds.captainFirstName, isJapanLocalisation, PlayerConfig.RetrieveCaptainFirstName(isJapanLocalisation));
			string captainLastName = UserDataStore.RetrievePlayerName(gameSaveId, UserDataIds.captainLastName, isJapanLocalisation, PlayerConfig.RetrieveCaptainLastName(isJapanLocalisation));

			this.teamName.text = teamName;
			this.captainName.text = captainFirstName.ToUpper () + " " + captainLastName.ToUpper ();
			
			MatchData matchData = UserDataStore.RetrieveUserCurrentMatchData(gameSaveId);

			// The stored tournament and round ids are used as localisation keys.
			tournamentNameLabel.text = LocalisationManager.Retrieve (matchData.tournamentId).ToUpper ();
			matchNameLabel.text = LocalisationManager.Retrieve (matchData.roundId).ToUpper ();

			emblemBuilder.UpdateData (UserDataStore.RetrieveUserEmblemData (gameSaveId));
		}
		
		// The delete label is set even for a new game, but the button is hidden in that case.
		deleteDataButton.SetText (LocalisationManager.Retrieve("deleteData").ToUpper ());

		newGame.SetActive (isNewGame);
		loadGame.SetActive (!isNewGame);

		deleteDataButton.gameObject.SetActive (!isNewGame);
	}

	public bool isNewGame { get { return _isNewGame; } }
}
