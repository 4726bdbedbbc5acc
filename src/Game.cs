/*
 * Runs one turn-based football match scene. Awake stops the music and calls Init, which reads the
 * match from MatchManager and builds the board, scorecard, ball, both teams, their controllers and
 * the weather effects, then creates the state machine and gives the first turn and kick-off to p1.
 * Each turn ends through EndTurn, which takes turnTime off match.time and detaches the foul
 * handler. The match then either moves to the TimeUp state or passes the turn to the opponent,
 * behind an overlay that has to finish before StartNewTurn unlocks the camera. A foul raised by
 * the current team's controller shows a card overlay and then sets up a free kick. The methods
 * share the match object, and HandleOnFoul has to move with match.currentTeam.
 */
using Norvatec.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game : GameScene
{	
	/// <summary>
	/// Created in Init and given this scene and the board; the foul, free kick and turn methods
	/// hand it to the team controllers they build.
	/// </summary>
	public Ball ball { get; private set; }
    public Board board { get; private set; }
    public Scorecard scorecard { get; private set; }
    /// <summary>
    /// Null until CreateStateMachine runs near the end of Init; the debug keys, tutorial and
    /// time-up paths all call PerformTransition on it.
    /// </summary>
    public FSMStateMachine stateMachine { get; private set; }

	private VSOverlay vsOverlay;
	private FoulCardOverlay foulCardOverlay;
	private PlayerTurnOverlay playerTurnOverlay;
	private PassGamepadOverlay passGamepadOverlay;
	private ConversationMenu conversationMenu;
	private DebugMenu debugMenu;

	/// <summary>
	/// Set by StartFreeKick and read half a second later by ShowFreeKick and OnFreeKickUIEnd, so it
	/// must stay valid across that coroutine delay.
	/// </summary>
	private Player kicker;
	private FreeKickController freeKickController;
	
	/// <summary>
	/// Loaded in Init according to game mode, switched by UpdateTeamTheme and unloaded in EndMatch.
	/// </summary>
	private AudioClip p1TeamTheme;
	private AudioClip p2TeamTheme;
	private AudioClip p1TeamAudioSource;
	private AudioClip p2TeamAudioSource;

	/// <summary>
	/// Returns the concrete scorecard, so it is null until Init instantiates the scorecard prefab.
	/// </summary>
	public override ScorecardBase scorecardBase
	{
		get
		{
			return scorecard;
		}
	}

	private void Awake()
	{
		// Music is stopped before Init so the team themes that StartNewTurn later plays are not
		// layered over the previous scene's music.
		Singleton<AudioManager>.Instance.StopMusic();
		
		Init();
	}
	
	/// <summary>
	/// Brings up the global managers and databases, then fills MatchManager with a fixed
	/// seven-a-side quick match of 2 halves and duration 20, user against AI, sunny weather and
	/// both teams at level 5. LanguageManager is initialised before
	/// LocalisationManager.LoadLanguage because that call reads its currentLanguage.
	/// </summary>
	private void InitializeFromEditor()
	{
		Singleton<PlatformManager>.Instance.Initialise();
		Singleton<SaveDataHandler>.Instance.Initialise();
		Singleton<SettingsStore>.Instance.Initialise();
        Singleton<GameDataManager>.Instance.Initialise();
        Singleton<LanguageManager>.Instance.Initialise();
        Singleton<LocalisationManager>.Instance.LoadLanguage(Singleton<LanguageManager>.Instance.currentLanguage);
        Singleton<TournamentDataManager>.Instance.Initialise();
        Singleton<LeagueDataManager>.Instance.Initialise();
		
		SideQuestDatabase.CreateDatabase();
		FormationDatabase.CreateDatabase();
        AbilityDatabase.CreateDatabase();

		GameConfig.gameSaveId = "GameSave01";
		
		MatchManager.instance.currentMatch = new Match();
		MatchManager.instance.currentMatch.matchConfig = new MatchConfig(GameMode.SevenASide);
		MatchManager.instance.currentMatch.matchConfig.useExtraTime = false;
		MatchManager.instance.currentMatch.matchConfig.usePK = false;
		MatchManager.instance.currentMatch.matchConfig.weather = Weather.Sunny;
		MatchManager.instance.currentMatch.matchConfig.p1TeamControlerMode = TeamMode.User; 
		MatchManager.instance.currentMatch.matchConfig.p2TeamControlerMode = TeamMode.AI;
		MatchManager.instance.currentMatch.matchConfig.id = "nationalCupGroupRound1";
		MatchManager.instance.currentMatch.matchConfig.metaGameMode = MetaGameMode.QuickMatch;
		MatchManager.instance.currentMatch.matchConfig.tournamentId = TournamentId.NationalCup;
		MatchManager.instance.currentMatch.matchConfig.numHalves = 2;
		MatchManager.instance.currentMatch.matchConfig.duration = 20;
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Itabashi); 
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Adachi);

		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.level = 5;
		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.level = 5;

		// Coach names come from the controller mode rather than from the team: with p1 as User and
		// p2 as AI this gives the "player1" and "cpu" strings, upper-cased on the next lines.
		string p1CoachName = MatchManager.instance.currentMatch.matchConfig.p1TeamControlerMode == TeamMode.User ? LocalisationManager.Retrieve("player1") : LocalisationManager.Retrieve("cpu");
		string p2CoachName = MatchManager.instance.currentMatch.matchConfig.p2TeamControlerMode == TeamMode.User ? LocalisationManager.Retrieve("player2") : LocalisationManager.Retrieve("cpu");
		MatchManager.instance.currentMatch.matchConfig.p1TeamConfig.userName = p1CoachName.ToUpper();
   		MatchManager.instance.currentMatch.matchConfig.p2TeamConfig.userName = p2CoachName.ToUpper();
	}
	
	private void Update()
	{
		// For Debugging
		if (BuildConfig.ShowDebug == false) return;
	
		if (Input.GetKeyDown (KeyCode.Space)) {
			// Unity's overloaded equality treats a destroyed object as null, so after a Destroy
			// the next Space press builds a fresh menu.
			if (debugMenu == null) {
				debugMenu = MenuManager.instantiateDebugMenu();
				debugMenu.init(this, match, board);
			} else {
				Object.Destroy(debugMenu.gameObject);
			}
		}
		if (Input.GetKeyDown (KeyCode.E)) {
			// Zeroing the remaining time lets MoveToNextTurn reach its time-up check straight
			// away.
			match.time = 0;
			MoveToNextTurn();
		}
		if (Input.GetKeyDown (KeyCode.W)) {
			// Sets up a second-half time-up with no extra time or penalties while p1 scores one
			// more goal, credited to its first field player with the "shoot" ability; the L key
			// does the same for p2.
			match.time = 0;
			match.currentHalf = 2;
			match.matchConfig.useExtraTime = false;
			match.matchConfig.usePK = false;
			match.p1Team.AddGoal(match.p1Team.FieldPlayerList[0], AbilityDatabase.RetrieveAbilityData("shoot"), match);
			MoveToNextTurn();
		}
		if (Input.GetKeyDown (KeyCode.L)) {
			match.time = 0;
			match.currentHalf = 2;
			match.matchConfig.useExtraTime = false;
			match.matchConfig.usePK = false;
			match.p2Team.AddGoal(match.p2Team.FieldPlayerList[0], AbilityDatabase.RetrieveAbilityData("shoot"), match);
			MoveToNextTurn();
		}
		if (Input.GetKeyDown (KeyCode.P)) {
			// The current team's turn is ended before the jump to the shoot-out state, which
			// GameState allows through its PKShootOut transition.
			match.currentTeam.EndTurn();
			stateMachine.PerformTransition(Transition.PKShootOut);
		}
		if (Input.GetKeyDown (KeyCode.R)) {
			foreach (Player player in match.currentTeam.FieldPlayerList) {
				player.ResetMoves();
				// Restores moves, then passes each player's maximum SP and AP, computed from the
				// team's level, maxLevel and statModifier.
				player.UpdateSP(player.playerConfig.playerCondition.RetrieveMaxSP(player.team.teamConfig.level, player.team.teamConfig.maxLevel, player.team.teamConfig.statModifier));
				player.UpdateAP(player.playerConfig.playerCondition.RetrieveMaxAP(player.team.teamConfig.level, player.team.teamConfig.maxLevel, player.team.teamConfig.statModifier));
			}
		}
		if (Input.GetKeyDown (KeyCode.T)) {
			foreach (Player player in match.currentTeam.FieldPlayerList) {
				// Passes 1 minus the player's current SP; for SP 40 the argument is -39.
				player.UpdateSP(-player.playerConfig.playerCondition.SP+1);
			}
		}
	}
	
	/// <summary>
	/// Order matters: the board is initialised before anything that takes it, the scorecard exists
	/// before the action menu and the teams, and sides are set before players are created because
	/// SetPlayerPositionByFormation mirrors indices for the right-hand team.
	/// </summary>
	private void Init()
	{
		match = MatchManager.instance.currentMatch;

		bool isSevenASide = match.matchConfig.gameMode == GameMode.SevenASide;
		// Seven-a-side loads the NationalCup themes; every other game mode falls back to the
		// WorldCup themes.
		if (match.matchConfig.gameMode == GameMode.SevenASide) {
			p1TeamTheme = Resources.Load<AudioClip>("Music/NationalCup_Team_Theme");
			p2TeamTheme = Resources.Load<AudioClip>("Music/NationalCup_Opponent_Theme");
		} else {
			p1TeamTheme = Resources.Load<AudioClip>("Music/WorldCup_Team_Theme");
			p2TeamTheme = Resources.Load<AudioClip>("Music/WorldCup_Opponent_Theme");
		}

		BoardConfig boardConfig;
		if (isSevenASide) {
			boardConfig = new BoardConfig_SevenASide();
			board = Singleton<EntityDatabase>.Instance.InstantiateSevenASideBoard();
		} else {
			boardConfig = new BoardConfig_ElevenASide();
			board = Singleton<EntityDatabase>.Instance.InstantiateElevenASideBoard();
		}
		board.Init(gameCamera, boardConfig);

		scorecard = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.scorecardPrefab).GetComponent<Scorecard>();

		actionMenu = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.playerActionMenuPrefab).GetComponent<PlayerActionMenu>();
		actionMenu.Init(scorecard, board);

		gameCamera.Init(match, board);

		ball = EntityManager.instantiateBall();
		ball.Init(this, board);

		// Start with Half 1
		match.currentHalf = 1;
		match.onExtraTime = false;
		// Time counts down from the configured duration; EndTurn subtracts turnTime each turn.
		match.time = match.matchConfig.duration;
		match.p1Team = new Team(match, board, match.matchConfig.p1TeamConfig);
		match.p2Team = new Team(match, board, match.matchConfig.p2TeamConfig);

		InputController inputController_1;
		InputController inputController_2;
		// With fewer than two gamepads, both teams read from controller 0, so a two-player match
		// shares one input device.
		if (GUIManager.Instance.NumGamepads > 1) {
			inputController_1 = GUIManager.Instance.inputControllerArray[0];
			inputController_2 = GUIManager.Instance.inputControllerArray[1];
		} else {
			inputController_1 = GUIManager.Instance.inputControllerArray[0];
			inputController_2 = GUIManager.Instance.inputControllerArray[0];
		}

		Color p1KitColor = match.p1Team.teamConfig.kitColor1;
		Color p2KitColor = match.p2Team.teamConfig.kitColor1;
		// On a kit clash only p2 switches to its away kit, so p1 always keeps its first kit.
		if (ColorPalette.IsColorSimilar(p1KitColor, p2KitColor)) {
			match.p2Team.useAwayKit = true;
		}

		if (match.matchConfig.p1TeamControlerMode == TeamMode.AI) {
			match.p1Team.teamController = new TeamAIController(this, match, gameCamera, board, ball, match.p1Team);
		} else {
			match.p1Team.teamController = new TeamUserController(this, match, gameCamera, board, ball, match.p1Team, inputController_1);
		}

		if (match.matchConfig.p2TeamControlerMode == TeamMode.AI) {
			match.p2Team.teamController = new TeamAIController(this, match, gameCamera, board, ball, match.p2Team);
		} else {
			match.p2Team.teamController = new TeamUserController(this, match, gameCamera, board, ball, match.p2Team, inputController_2);
		}

		// Opponent links are used by MoveToNextTurn, StartFreeKick and EndCurrentHalf to find the
		// other team.
		match.p1Team.opponentTeam = match.p2Team;
		match.p2Team.opponentTeam = match.p1Team;
		match.p1Team.setTeamOnLeft(true);
		match.p2Team.setTeamOnLeft(false);

		// p1 starts on the left and also holds the first turn; EndCurrentHalf later rotates
		// currentTeamOnLeft.
		match.currentTeamOnLeft = match.p1Team;
		match.currentTeam = match.currentTeamOnLeft;

		// Rain adds an emitter and a looping rain sound effect, and Hot plays the camera wave
		// animation; the sun flare is shown only for Hot.
		if (match.matchConfig.weather == Weather.Rainy) {
			RainEmitter rainEmitter = Object.Instantiate(Singleton<EntityDatabase>.Instance.RetrieveRainEmitter(match.matchConfig.gameMode)).GetComponent<RainEmitter>();
			rainEmitter.Init(gameCamera);
			rainEmitter.transform.position = Vector3.zero;

			Singleton<AudioManager>.Instance.PlaySFX(Singleton<AudioDatabase>.Instance.Rain, true, 1f);
		} else if (match.matchConfig.weather == Weather.Hot) {
			gameCamera.PlayWaveAnimation();
		}
		board.sunFlare.SetActive(match.matchConfig.weather == Weather.Hot);

		match.p1Team.playerConfigList = TeamConfigDatabase.RetrieveTeamPlayerList(match.matchConfig.p1TeamConfig, match.matchConfig.tournamentId);
		InstantiateTeamPlayerList(match.p1Team);
		match.p2Team.playerConfigList = TeamConfigDatabase.RetrieveTeamPlayerList(match.matchConfig.p2TeamConfig, match.matchConfig.tournamentId);
		InstantiateTeamPlayerList(match.p2Team);

		// Level caps are applied to the configs after the players have been created from them.
		foreach (PlayerConfig playerConfig in match.p1Team.playerConfigList) {
			playerConfig.playerCondition.SetLevelCap(match.p1Team.teamConfig);
		}
		foreach (PlayerConfig playerConfig in match.p2Team.playerConfigList) {
			playerConfig.playerCondition.SetLevelCap(match.p2Team.teamConfig);
		}

		scorecard.Init(this);
		scorecard.onEndTurnButtonClick += HandleOnScoreCardEndTurnButtonClick;

		// The camera stays locked until a turn overlay finishes and StartNewTurn unlocks it.
		gameCamera.SetLocked(true);
		MessageBus.instance.UserTurnEnded += HandleOnUserTurnEnded;

		CreateStateMachine();

		// The turn is assigned before StartKickOff because the kick-off player is taken from
		// match.currentTeam.
		StartNextTurn(match.p1Team);
		StartKickOff();

		// When the VS overlay finishes it calls HandleOnOverlayAnimationEnded, which opens the
		// first turn's overlay.
		vsOverlay = GameUIMenuDatabase.instantiateVSOverlay();
		vsOverlay.Init(match.matchConfig.p1TeamConfig, match.matchConfig.p2TeamConfig, HandleOnOverlayAnimationEnded);

		Dictionary<string, object> dic = new Dictionary<string, object>{
			{"GameMode", match.matchConfig.gameMode},
			{"MetaGameMode", match.matchConfig.metaGameMode},
			{"P1Team", match.p1Team.teamConfig.name},
			{"P2Team", match.p2Team.teamConfig.name}
		};
		AnalyticsManager.Send(AnalyticsEventId.PlayMatch, dic);
	}

	/// <summary>
	/// Extra time restarts at half 1 with a length that GameConfig derives from the normal
	/// duration, swaps sides by rebuilding both squads, and gives p1 the first turn and kick-off.
	/// </summary>
	private void StartExtraTime()
	{
		match.currentHalf = 1;
		match.onExtraTime = true;
		match.time = GameConfig.RetrieveExtraTimeDurationByDuration(match.matchConfig.duration);
		SwapTeamSides();
		StartNextTurn(match.p1Team);
		StartKickOff();
	}
	
	/// <summary>
	/// Creates players from the first numPlayersOnField entries of playerConfigList, so that list
	/// must hold at least that many configs.
	/// </summary>
	private void InstantiateTeamPlayerList(Team team)
	{
		for (int i = 0; i < board.boardConfig.numPlayersOnField; i++) {
			PlayerConfig playerConfig = team.playerConfigList[i];
			Player player = InstantiatePlayer(playerConfig, team);
			team.AddPlayer(player);
		}
		// Reposition again because of traits that could affect each others' positions.
		RepositionPlayerList(team, PositionType.Initial);
		team.ResetMoves();
	}
	
	/// <summary>
	/// The transition table: Game can go to the tutorial, TimeUp or the shoot-out; the tutorial
	/// returns to Game; TimeUp goes to the shoot-out, back to Game after a formation change, or to
	/// EndMatch; the shoot-out returns to TimeUp; EndMatch has no exits.
	/// </summary>
	private void CreateStateMachine()
	{
		stateMachine = new FSMStateMachine();

		GameState gameState = new GameState(StateId.Game, stateMachine, this);
		gameState.AddTransition(Transition.MatchTutorial, StateId.MatchTutorial);
		gameState.AddTransition(Transition.TimeUp, StateId.TimeUp);
		gameState.AddTransition(Transition.PK, StateId.PK);
		gameState.AddTransition(Transition.PKShootOut, StateId.PKShootOut);
		
		MatchTutorialState matchTutorialState = new MatchTutorialState(StateId.MatchTutorial, stateMachine, this);
		matchTutorialState.AddTransition(Transition.EndMatchTutorial, StateId.Game);
		
		TimeUpState timeUpState = new TimeUpState(StateId.TimeUp, stateMachine, this);
		timeUpState.AddTransition(Transition.PKShootOut, StateId.PKShootOut);
		timeUpState.AddTransition(Transition.EndChangeFormation, StateId.Game);
		timeUpState.AddTransition(Transition.EndMatch, StateId.EndMatch);
		
		EndMatchState endMatchState = new EndMatchState(StateId.EndMatch, stateMachine, this);
		
		PKShootOutState pkShootOutState = new PKShootOutState(StateId.PKShootOut, stateMachine, this);
		pkShootOutState.AddTransition(Transition.EndPKShootOut, StateId.TimeUp);
		
		stateMachine.AddState(gameState);
		stateMachine.AddState(matchTutorialState);
		stateMachine.AddState(timeUpState);
		stateMachine.AddState(endMatchState);
		stateMachine.AddState(pkShootOutState);
	}
	
	private Player InstantiatePlayer(PlayerConfig playerConfig, Team team)
	{
		// Board indices are written into the config before player.Init, which receives that
		// config.
		SetPlayerPositionByFormation(playerConfig, team);
		
		Player player;
		// The formation position id "GK" picks the goalkeeper prefab and records the player as
		// team.GK.
		if (playerConfig.formationPositionId == "GK") {
				player = EntityManager.instantiateGK();
				team.GK = player;
		} else {
			player = EntityManager.instantiatePlayer();
		}
		
		player.Init(match, team, playerConfig, board);
		player.Flip(!team.isTeamOnLeft);
		player.CheckHasRedCard();
        player.CheckHasStatuses();

		return player;
	}
	
	/// <summary>
	/// Takes the formation entry at the player's formationIndex and copies its initial index,
	/// regular index and position id into the config. For a team on the right both indices are
	/// mirrored with board.InverseIndex, which is why squads are rebuilt whenever sides swap.
	/// </summary>
	public void SetPlayerPositionByFormation(PlayerConfig playerConfig, Team team)
	{
		string formationId = team.teamConfig.formationId;
		int formationIndex = playerConfig.playerCondition.formationIndex;
		FormationData formationData = FormationDatabase.RetrieveFormationData(match.matchConfig.gameMode, formationId);
		playerConfig.startPositionIndex = formationData.formationDataList[formationIndex].initialIndex;
		playerConfig.regularPositionIndex = formationData.formationDataList[formationIndex].regularIndex;
		playerConfig.formationPositionId = formationData.formationDataList[formationIndex].playerPositionId;
		
		if (team.isTeamOnLeft == false) {
			playerConfig.startPositionIndex = board.InverseIndex(playerConfig.startPositionIndex);
			playerConfig.regularPositionIndex = board.InverseIndex(playerConfig.regularPositionIndex);
		}
	}

	public void HandleOnOverlayAnimationEnded()
	{
		// Story matches show an intro conversation first; its id joins "MatchIntro_" with the
		// match id, so "nationalCupGroupRound1" becomes "MatchIntro_nationalCupGroupRound1".
		if (match.matchConfig.metaGameMode == MetaGameMode.Story) {
			// Show Pre-Match Conversation
			string jsonFilename = "MatchIntro";
			string conversationId = "MatchIntro_" + match.matchConfig.id;

			conversationMenu = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.conversationMenuPrefab).GetComponent<ConversationMenu>();
			conversationMenu.Init(jsonFilename, conversationId, "Message_01", match.p1Team.teamConfig, match.p1Team.useAwayKit, match.p2Team.teamConfig, match.p2Team.useAwayKit, true);
			conversationMenu.OnEnd += HandleOnConversationEnd;
		} else {
			ShowStartTurnAnimation();
		}
	}

	public void ShowMatchTutorial(MatchTutorialId tutorialId)
	{
		// The tutorial id is stored on the state before the transition so the state has it when it
		// is entered.
		MatchTutorialState tutoState = (MatchTutorialState)stateMachine.RetrieveState(StateId.MatchTutorial);
		tutoState.tutoToLoadId = tutorialId;

		gameCamera.SetLocked(true);
		stateMachine.PerformTransition(Transition.MatchTutorial);
	}

	public void EndMatchTutorial()
	{
		stateMachine.PerformTransition(Transition.EndMatchTutorial);
		// Resumes the current team's turn after the state machine returns to Game.
		match.currentTeam.ResumeTurn(false);
		gameCamera.SetLocked(false);
	}

	private void HandleOnScoreCardEndTurnButtonClick()
	{
		MoveToNextTurn();
		gameCamera.SetLocked(true);
	}

	/// <summary>
	/// Example: with time 2 and a turnTime of 1, EndTurn leaves 1, so unless IsTimeUp says
	/// otherwise the opponent gets the turn and its overlay.
	/// </summary>
	public void MoveToNextTurn()
	{
		EndTurn();

		if (match.IsTimeUp) {
			PerformTimeUpTransition();
			return;
		}
		
		StartNextTurn(match.currentTeam.opponentTeam);
		ShowStartTurnAnimation();
	}

	private void HandleOnConversationEnd()
	{
		// The handler is detached before the menu is destroyed so the destroyed menu keeps no
		// reference back to this scene.
		conversationMenu.OnEnd -= HandleOnConversationEnd;
		Object.Destroy(conversationMenu.gameObject);

		ShowStartTurnAnimation();
	}
	
	private void StartKickOff()
	{
		// The kick-off square depends on which side the kicking team is on, so the scorecard sides
		// are updated first.
		scorecard.UpdateTeamSides();
		Player player = match.currentTeam.RetrieveKickOffPlayer();
		SquareIndex kickOffSquareIndex = board.boardConfig.RetrieveKickOffSquareIndex(player.team.isTeamOnLeft);
		player.MoveToIndex(kickOffSquareIndex);
		player.GiveBall(true);
	}

	public void ShowStartTurnAnimation()
	{
		// The localised "userTurn" text has its "#user" token replaced by the current team's name.
		string s = LocalisationManager.Retrieve("userTurn");
		s = s.Replace("#user", match.currentTeam.teamConfig.name);

		playerTurnOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.turnOverlayPrefab).GetComponent<PlayerTurnOverlay>();
		playerTurnOverlay.Init(s.ToUpper(), HandleOnPlayerTurnOverlayFinished);
		gameCamera.SetLocked(true);
		Singleton<AudioManager>.Instance.FadeMusic();
	}

	/// <summary>
	/// The pass-gamepad overlay is shown only when both teams are human, time is below duration and
	/// input is shared. Outside gamepad mode input counts as shared; in gamepad mode only exactly
	/// one pad does, so two pads skip it. Because time starts at duration, the first turn of a half
	/// skips it too.
	/// </summary>
	private void HandleOnPlayerTurnOverlayFinished()
	{
		bool isInputShared = true;
		if (GUIManager.Instance.IsCurrentInputModeGamePad)
		{
			isInputShared = GUIManager.Instance.NumGamepads == 1;
		}
		if (!match.p1Team.isAI && !match.p2Team.isAI && match.time < match.matchConfig.duration
			&& isInputShared == true) {
			string s = LocalisationManager.Retrieve("userTurn");
			s = s.Replace("#user", match.currentTeam.teamConfig.name);
			passGamepadOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.passGamepadOverlayPrefab).GetComponent<PassGamepadOverlay>();
			passGamepadOverlay.Init(s.ToUpper(), GUIManager.Instance.IsCurrentInputModeGamePad,
				() =>
				{
					StartNewTurn();
				});
			return;
		}
		
		StartNewTurn();
	}

	/// <summary>
	/// The single point where a turn actually begins: camera unlocked, team started and its theme
	/// played.
	/// </summary>
	private void StartNewTurn()
	{
		gameCamera.SetLocked(false);
		match.currentTeam.StartTurn();
		UpdateTeamTheme();
	}

	public void UpdateTeamTheme()
	{
		if (match.currentTeam == match.p1Team) {
			Singleton<AudioManager>.Instance.PlayMusic(p1TeamTheme);
			return;
		}
		Singleton<AudioManager>.Instance.PlayMusic(p2TeamTheme);
	}

	/// <summary>
	/// Raised through MessageBus when a user ends a turn, and handled like the end-turn button.
	/// </summary>
	private void HandleOnUserTurnEnded()
	{
		MoveToNextTurn();
	}
	
	/// <summary>
	/// The foul handler is detached here, before StartNextTurn changes match.currentTeam, so it
	/// does not stay attached to the old team's controller.
	/// </summary>
	public void EndTurn()
	{
		scorecard.SetSpeedUpButtonActive(false);
		match.currentTeam.teamController.OnFoul -= HandleOnFoul;
		match.currentTeam.EndTurn();
		match.time -= match.matchConfig.turnTime;
		scorecard.UpdateTime();
	}
	
	/// <summary>
	/// Only attaches the foul handler; the previous team's handler must already have been removed,
	/// as EndTurn and EndCurrentHalf do, or fouls would be handled twice.
	/// </summary>
	public void StartNextTurn(Team team)
	{
		match.currentTeam = team;
		match.currentTeam.teamController.OnFoul += HandleOnFoul;
	}

	/// <summary>
	/// The team that moves onto the left takes the first turn and the kick-off. currentTeamOnLeft
	/// is rotated before SwapTeamSides flips the flags, and the board is cleared before the
	/// kick-off.
	/// </summary>
	public void EndCurrentHalf(int currentHalf, int duration)
	{
		match.currentHalf = currentHalf;
		match.time = duration;
		match.currentTeamOnLeft = match.currentTeamOnLeft.opponentTeam;
		match.currentTeam.teamController.OnFoul -= HandleOnFoul;
		StartNextTurn(match.currentTeamOnLeft);
		scorecard.gameObject.SetActive(true);
		scorecard.UpdateTime();
		SwapTeamSides();
		gameCamera.MoveToCenter();
		ClearBoard();
		StartKickOff();
		ShowStartTurnAnimation();
	}

	public void ClearBoard()
	{
		// The flag selects which side's barrier tiles are removed, so both sides are cleared.
		board.RemoveBarrierTiles(true);
		board.RemoveBarrierTiles(false);
		board.RemoveSpikesTiles();
	}

	/// <summary>
	/// Unloads the theme clips and clears the current match.
	/// </summary>
	public void EndMatch()
	{
		Resources.UnloadAsset(p1TeamTheme);
		Resources.UnloadAsset(p2TeamTheme);

		MatchManager.instance.currentMatch = null;
	}
	
	/// <summary>
	/// Flipping the flags alone would leave the stored positions unmirrored, so both squads are
	/// rebuilt.
	/// </summary>
	public void SwapTeamSides()
	{
		match.p1Team.setTeamOnLeft(!match.p1Team.isTeamOnLeft);
		match.p2Team.setTeamOnLeft(!match.p2Team.isTeamOnLeft);
		
		PositionTeamPlayerList(match.p1Team);
		PositionTeamPlayerList(match.p2Team);
	}
	
	/// <summary>
	/// Destroys and recreates every player, so players are newly created after each side swap.
	/// </summary>
	private void PositionTeamPlayerList(Team team)
	{
		for (int i = 0; i < team.playerList.Count; i++) {
			team.playerList[i].DestroyPlayer();
		}
		team.playerList.Clear();
		InstantiateTeamPlayerList(team);
	}
	
	public void RepositionPlayerList(Team team, PositionType positionType)
	{
		for (int i = 0; i < team.playerList.Count; i++) {
			Player player = team.playerList[i];
			// Red-carded players are skipped and keep their current square.
			if (player.playerConfig.playerCondition.HasRedCard == false) {
				
				SquareIndex index = player.playerConfig.RetrievePositionIndexByType(positionType);
				player.MoveToIndex(index);
				player.Idle();

				player.Flip(!team.isTeamOnLeft);
			}
		}
	}
	
	private void HandleOnFoul(TackleResult tackleResult)
	{
		// The closure keeps tackleResult so the card overlay's end callback can act on this foul.
		System.Action OnFoulCardAnimationEnded = delegate() {
			OnFoulCardOverlayEnd(tackleResult);
		};
		foulCardOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.foulCardOverlayPrefab).GetComponent<FoulCardOverlay>();
		foulCardOverlay.Init(tackleResult, OnFoulCardAnimationEnded);
	}
	
	private void OnFoulCardOverlayEnd(TackleResult tackleResult)
	{
		// The tackler turn was ended
		if (match.currentTeam != tackleResult.dribbler.team) {
			EndTurn();
			StartNextTurn(tackleResult.dribbler.team);
		}
		
		if (tackleResult.result == TackleResult.Result.YellowCard) {
			// GiveCard gets 1 for a yellow card and 2 for a red card.
			tackleResult.tackler.GiveCard(1);
		} else if (tackleResult.result == TackleResult.Result.RedCard) {
			tackleResult.tackler.GiveCard(2);
		}
		
		tackleResult.tackler.RemoveBall();
		tackleResult.dribbler.RemoveBall();
		
		// The checks run in this order so that when an ended turn used up the clock, no free kick
		// is set up.
		if (match.IsTimeUp) {
			PerformTimeUpTransition();
			return;
		}

		match.p1Team.ResetMoves();
		match.p2Team.ResetMoves();
		
		StartFreeKick(tackleResult.dribbler.index, tackleResult.dribbler.team);
	}
	
	/// <summary>
	/// Both teams go back to initial positions and the kicking team's moves are reset. The chosen
	/// kicker takes the foul square, swapping with an opponent who stands there, gets the ball, and
	/// the free kick UI opens after a short delay.
	/// </summary>
	public void StartFreeKick(SquareIndex index, Team team)
	{
		// Move players back to their initial positions.
		RepositionPlayerList(team, PositionType.Initial);
		RepositionPlayerList(team.opponentTeam, PositionType.Initial);
	
		// Reset teams moves.
		team.ResetMoves();
			
		kicker = RetrieveClosestKickPlayer(team, index);
		Player player = board.RetrievePlayerOnSquare(index);
		if (player != null && player.team != kicker.team) {
			board.SwapAndMoveToIndex(kicker, player);
		} else {
			kicker.MoveToIndex(index);
		}
		kicker.GiveBall(true);

		StartCoroutine(ShowFreeKickCoroutine());
	}
	
	/// <summary>
	/// Tries field players from nearest to farthest, removing each one checked, until one can
	/// perform an action. If none can, it logs an error and returns the last player checked, or
	/// null when there are no field players. Example: if the nearest player is disabled and the
	/// second nearest is not, the second nearest is returned.
	/// </summary>
	private Player RetrieveClosestKickPlayer(Team team, SquareIndex index)
	{
		Player player = null;
		bool canPerformAction = false;
		List<Player> fieldPlayerList = new List<Player>(team.FieldPlayerList);
		while (canPerformAction == false && fieldPlayerList.Count > 0) {
			player = board.RetrieveClosestPlayerToIndex(fieldPlayerList, index);
			canPerformAction = player.CanPerformAction;
			fieldPlayerList.Remove(player);
		}
		
		if (canPerformAction == false) {
			Debug.LogError("Couldn't find a player for the kick off that isn't disabled.");
		}
		return player;
	}

	private IEnumerator ShowFreeKickCoroutine()
	{
		// The half-second pause lets the repositioned players settle before the camera moves and
		// the overlay appears.
		yield return new WaitForSeconds(0.5f);
		ShowFreeKick();
	} 

	private void ShowFreeKick()
	{
		// Move Camera
		gameCamera.MoveToIndex(kicker.index);
		
		// Show FreeKick UI
		playerTurnOverlay = Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.turnOverlayPrefab).GetComponent<PlayerTurnOverlay>();
		playerTurnOverlay.Init(LocalisationManager.Retrieve("freeKick").ToUpper(), OnFreeKickUIEnd);
		UpdateTeamTheme();
	}
	
	private void OnFreeKickUIEnd()
	{
		// Instantiate Free Kick Controllers
		if (kicker.team.isAI) {
			freeKickController = new FreeKickAIController(this, kicker);
		} else {
			freeKickController = new FreeKickUserController(this, kicker);
		}
	}
	
	public void SetEndTurnButtonActive(bool isActive)
	{
		scorecard.SetEndTurnButtonActive(isActive);
	}
	
	public void ResumeMatchAfterGoal()
	{
		// Both squads return to initial positions before the turn passes.
		gameCamera.MoveToCenter();
		
		RepositionPlayerList(match.p1Team, PositionType.Initial);
		RepositionPlayerList(match.p2Team, PositionType.Initial);
		
		EndTurn();
		
		if (match.IsTimeUp) {
			PerformTimeUpTransition();
		} else {
			// The turn moves to the opponent before StartKickOff, so the kick-off goes to the new
			// current team.
			StartNextTurn(match.currentTeam.opponentTeam);
			ShowStartTurnAnimation();
			StartKickOff();
		}
	}

	/// <summary>
	/// Music fades before the TimeUp state is entered.
	/// </summary>
	private void PerformTimeUpTransition()
	{
		Singleton<AudioManager>.Instance.FadeMusic();
		stateMachine.PerformTransition(Transition.TimeUp);
	}
}
