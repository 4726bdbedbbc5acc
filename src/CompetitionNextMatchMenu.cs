/*
 * Shows a competition round's fixtures. Play builds a match config for the round's current match
 * into MatchManager's current match, records menuId on App so the Main scene rebuilds this
 * competition's menus afterwards, and loads the Game scene; Back pops this menu.
 */
using UnityEngine.UI;

#pragma warning disable 649

public abstract class CompetitionNextMatchMenu : UIMenu 
{
	public Text title;
	public CompetitionMatchContainer matchContainer;
	public Text roundLabel;
	public PadButton playButton;
	public PadButton backButton;

	private CompetitionData competitionData;
	private CompetitionRoundData roundData;
	private string menuId;

	protected void Init (CompetitionData competitionData, CompetitionRoundData roundData, string roundName, string menuId)
	{
		this.competitionData = competitionData;
		this.roundData = roundData;
		this.menuId = menuId;

		title.text = LocalisationManager.Retrieve ("matches").ToUpper ();
		this.roundLabel.text = roundName;

		playButton.SetText (LocalisationManager.Retrieve ("play").ToUpper ());
		backButton.SetText (LocalisationManager.Retrieve("back").ToUpper());

		matchContainer.Init (roundData.matchDataList);

		playButton.onClick += OnPlayButtonClick;
		backButton.onClick += OnBackButtonClick;
	}

	public override void SetMenuEnabled (bool isEnabled)
	{
		// Only the two buttons are toggled here.
		playButton.SetActive (isEnabled);
		backButton.SetActive (isEnabled);
	}

	/// <summary>
	/// This version sets two halves, the competition's half duration, sunny weather, and no extra
	/// time or penalties; the home side is p1 and the away side p2. Subclasses can override it.
	/// </summary>
	protected virtual void CreateMatchConfig (CompetitionMatchData matchData)
	{
		MatchManager.instance.currentMatch = new Match ();

		MatchManager.instance.currentMatch.matchConfig = new MatchConfig (competitionData.gameMode);

		MatchManager.instance.currentMatch.matchConfig.numHalves = 2;
		MatchManager.instance.currentMatch.matchConfig.duration = competitionData.duration;
		MatchManager.instance.currentMatch.matchConfig.weather = Weather.Sunny;
		MatchManager.instance.currentMatch.matchConfig.useExtraTime = false;
		MatchManager.instance.currentMatch.matchConfig.usePK = false;

		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig = matchData.homeTeamData.teamConfig;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig = matchData.awayTeamData.teamConfig;
		
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.userName = matchData.homeTeamData.userId;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.userName = matchData.awayTeamData.userId;
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.level = matchData.homeTeamData.teamConfig.arcadeTeamLevel;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.level = matchData.awayTeamData.teamConfig.arcadeTeamLevel;

		// A side is AI-controlled when its userId is "CPU"; otherwise it is user-controlled.
		MatchManager.instance.currentMatch.matchConfig.p1TeamControlerMode = (matchData.homeTeamData.userId == "CPU") ? TeamMode.AI : TeamMode.User;
		MatchManager.instance.currentMatch.matchConfig.p2TeamControlerMode = (matchData.awayTeamData.userId == "CPU") ? TeamMode.AI : TeamMode.User;
	}

	private void OnPlayButtonClick()
	{
		// The match is built before BeginMatch loads the Game scene.
		CreateMatchConfig (roundData.CurrentMatchData);
		
		BeginMatch ();
	}

	private void BeginMatch ()
	{
		// The buttons are turned off so a second click cannot start another load.
		SetMenuEnabled (false);

		// Example: if menuId is "LeagueMenu", App stacks the main, arcade, league load and league
		// menus on return to Main.
		App.Instance.startFromMenuId = menuId;
		App.Instance.LoadScene ("Game");
	}
	
	private void OnBackButtonClick ()
	{
		App.Instance.Back();
	}
}
