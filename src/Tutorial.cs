/*
 * Runs the tutorial scene. It builds a seven-a-side match with two fixed teams and a board, and
 * makes it the current match while keeping the previous one. Picking a lesson hides the list,
 * starts a fresh TutorialAction and loads that lesson's script into TutorialMenu. When the script
 * completes, the action is ended, the lesson is stored as done and the list returns with refreshed
 * ticks. Exit stores that the tutorial was shown, restores the kept match and loads App's
 * sceneToLoadFromTutorial.
 */
using UnityEngine;

public class Tutorial : GameScene
{
    // Fields to assign at the inspector.
    public TutorialActionListMenu actionListMenu;
    public TutorialMenu tutorialMenu;
    //

    private Board board;
    private ScorecardBase scorecard;
    private TutorialAction currentAction;
    private string currentTutorialId;
    private Match nextMatch;

    public override ScorecardBase scorecardBase
    {
        get
        {
            return scorecard;
        }
    }

    private void Awake()
    {
        match = new Match();
        match.matchConfig = new MatchConfig(GameMode.SevenASide);
        match.matchConfig.p1TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Itabashi);
        match.matchConfig.p2TeamConfig = TeamConfigDatabase.RetrieveTeamConfig(TeamId.Adachi);
        // The kept match must be read before the next line replaces it, since exit restores it.
        nextMatch = MatchManager.instance.currentMatch;
        MatchManager.instance.currentMatch = match;

        board = Singleton<EntityDatabase>.Instance.InstantiateSevenASideBoard();
        board.Init(gameCamera, new BoardConfig_SevenASide());
        gameCamera.Init(match, board);

        scorecard = Instantiate(Singleton<GameUIMenuDatabase>.Instance.scorecardBasePrefab).GetComponent<ScorecardBase>();
        actionMenu = Instantiate(Singleton<GameUIMenuDatabase>.Instance.playerActionMenuPrefab).GetComponent<PlayerActionMenu>();
        actionMenu.Init(scorecard, board);

        match.p1Team = new Team(match, board, match.matchConfig.p1TeamConfig);
        match.p2Team = new Team(match, board, match.matchConfig.p2TeamConfig);
        // p1 is the user side and p2 the AI side; both controllers read the first input
        // controller.
        match.p1Team.teamController = new TutorialTeamController(match, gameCamera, board, match.p1Team, false);
        match.p2Team.teamController = new TutorialTeamController(match, gameCamera, board, match.p2Team, true);
        match.p1Team.opponentTeam = match.p2Team;
        match.p2Team.opponentTeam = match.p1Team;
        match.p1Team.setTeamOnLeft(true);
        match.p2Team.setTeamOnLeft(false);
        match.currentTeamOnLeft = match.p1Team;
        match.currentTeam = match.p1Team;

        actionListMenu.Init();
        // Each click makes a new action object. The id names both the script under Data/Tutorials
        // that TutorialMenu loads and the saved flag that marks the lesson done.
        actionListMenu.OnMoveItemClick += () => StartAction(new TutorialMove(), "TutorialMove");
        actionListMenu.OnPassItemClick += () => StartAction(new TutorialPass(), "TutorialPass");
        actionListMenu.OnShootItemClick += () => StartAction(new TutorialShoot(), "TutorialShoot");
        actionListMenu.OnTackleItemClick += () => StartAction(new TutorialTackle(), "TutorialTackle");
        actionListMenu.OnDribbleItemClick += () => StartAction(new TutorialDribble(), "TutorialDribble");
        actionListMenu.OnAbilitiesItemClick += () => StartAction(new TutorialAbilities(), "TutorialAbilities");
        actionListMenu.OnExitItemClick += HandleOnExitItemClick;
        actionListMenu.UpdateButtonTicks();
        actionListMenu.SetMenuEnabled(true);

        tutorialMenu.OnComplete += HandleOnTutorialMenuComplete;
    }

    // The players a lesson replaces are destroyed at the end of the frame: their team drops them then.
    private void Update()
    {
        // Unity's overloaded == makes destroyed players compare equal to null, which these
        // RemoveAll calls rely on.
        match.p1Team.playerList.RemoveAll(p => p == null);
        match.p2Team.playerList.RemoveAll(p => p == null);
    }

    /// <summary>
    /// Lessons call this to place players. isUser picks p1, otherwise p2. The ball is put on the
    /// board even when null, as the abilities lesson passes.
    /// </summary>
    public Player createPlayer(PlayerConfig playerConfig, SquareIndex index, bool isUser, Ball ball)
    {
        Team team = isUser ? match.p1Team : match.p2Team;
        board.ball = ball;

        Player player;
        if (playerConfig.isGK)
        {
            player = EntityManager.instantiateGK();
            // Recording the GK here is what lets the shoot lesson find the opposing keeper through
            // team.GK.
            team.GK = player;
        }
        else
        {
            player = EntityManager.instantiatePlayer();
        }

        player.Init(match, team, playerConfig, board);
        player.MoveToIndex(index);
        team.AddPlayer(player);

        return player;
    }

    private void StartAction(TutorialAction action, string tutorialId)
    {
        actionListMenu.SetMenuEnabled(false);
        actionListMenu.gameObject.SetActive(false);

        currentTutorialId = tutorialId;
        currentAction = action;
        // The action must subscribe before tutorialMenu.Init runs, because Init plays the first
        // steps at once and a "Start" step raises onEnd straight away.
        currentAction.Init(board, match.p1Team, this, tutorialMenu);
        tutorialMenu.Init(tutorialId);
    }

    private void HandleOnTutorialMenuComplete()
    {
        // End unsubscribes the action and destroys its players before the reference is dropped.
        currentAction.End();
        currentAction = null;
        // Stores true under the lesson id, which TutorialItemButton reads back to show its tick.
        UserDataStore.StoreValue(GameConfig.gameSaveId, currentTutorialId, true, true);

        actionListMenu.gameObject.SetActive(true);
        actionListMenu.UpdateButtonTicks();
        actionListMenu.SetMenuEnabled(true);
    }

    private void HandleOnExitItemClick()
    {
        UserDataStore.StoreValue(GameConfig.gameSaveId, UserDataIds.hasShownTutorial, true, true);
        MatchManager.instance.currentMatch = nextMatch;
        Singleton<App>.Instance.LoadScene(Singleton<App>.Instance.sceneToLoadFromTutorial);
    }

    /// <summary>
    /// Team controller for the tutorial teams. It passes null for two base arguments, reports the
    /// given AI flag through isAI, and makes SetActive do nothing.
    /// </summary>
    private class TutorialTeamController : TeamController
    {
        private bool isAITeam;

        public TutorialTeamController(Match match, GameCamera gameCamera, Board board, Team team, bool isAITeam) : base(null, match, gameCamera, board, null, team)
        {
            this.isAITeam = isAITeam;
            inputController = GUIManager.Instance.inputControllerArray[0];
        }

        public override bool isAI { get { return isAITeam; } }

        public override void SetActive(bool isActive) { }
    }
}
