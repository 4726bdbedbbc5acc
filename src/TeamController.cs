/// <summary>
/// Base for the objects that run a team's turn. Each Perform method stores its data in a cache
/// field and plays an ability overlay for non-basic abilities. It then builds the matching
/// controller. Tackle, dribble, teleport and cast completions call StartNextMove(true), raise
/// OnFoul or end the user turn. The cache holds one action of each kind, so a second Perform of the
/// same kind before the first overlay ends replaces the data the pending handler reads. Subclasses
/// must supply SetActive and can override the turn hooks.
/// </summary>
public abstract class TeamController
{
    public event System.Action<TackleResult> OnFoul;

    protected Game game;
    protected Match match;
    protected GameCamera gameCamera;
    protected Board board;
    protected Ball ball;
    protected Team team;
    public InputController inputController { get; protected set; }

    /// <summary>
    /// Zeroed in StartTurn and raised only when StartNextMove receives true.
    /// </summary>
    protected int numActionsInTurn;

    // Perform cache
    protected PassData currentPassData;
    protected ShootData currentShootData;
    protected TackleData currentTackleData;
    protected DribbleData currentDribbleData;
    protected CastAbilityData currentCastAbilityData;

    public TeamController(Game game, Match match, GameCamera gameCamera, Board board, Ball ball, Team team)
    {
        this.game = game;
        this.gameCamera = gameCamera;
        this.match = match;
        this.board = board;
        this.ball = ball;
        this.team = team;
    }

    public virtual void StartTurn()
    {
        numActionsInTurn = 0;
        for (int i = 0; i < team.playerList.Count; i++)
        {
            Player player = team.playerList[i];
            player.StartTurn();
        }
    }

    public virtual void StartNextMove(bool increaseActionNumber)
    {
        if (increaseActionNumber)
        {
            numActionsInTurn++;
        }
    }

    public virtual void EndTurn() { }

    public virtual void Pause() { }

    protected void HandleOnMoveFoul(TackleResult tackleResult)
    {
        DispatchOnFoul(tackleResult);
    }

    protected void DispatchOnFoul(TackleResult tackleResult)
    {
        if (OnFoul != null) OnFoul(tackleResult);
    }

    public void PerformTeleport(Player player, AbilityData abilityData, SquareIndex squareIndex, bool useSPAndAP)
    {
        // The teleport captures its arguments in this closure rather than a cache field, and the
        // ability overlay plays even for basic abilities.
        System.Action abilityOverlayEndHandler = () =>
        {
            TeleportController teleportController = new TeleportController(gameCamera, player, game.actionMenu, board);
            teleportController.TeleportTo(abilityData, squareIndex, useSPAndAP, OnTeleportEnded);
        };

        AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(
            Singleton<GameUIMenuDatabase>.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
        abilityOverlay.Init(gameCamera, team, player, abilityData.name, abilityOverlayEndHandler);
    }

    void OnTeleportEnded()
    {
        StartNextMove(true);
    }

    public void PerformPass(PassData passData)
    {
        currentPassData = passData;

        // Basic passes skip the overlay and pass at once.
        if (passData.abilityData.IsBasic)
        {
            OnPassAbilityOverlayEnd();
        }
        else
        {
            AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(
                Singleton<GameUIMenuDatabase>.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
            abilityOverlay.Init(gameCamera, team, passData.passer, passData.abilityData.name, OnPassAbilityOverlayEnd);
        }
    }

    void OnPassAbilityOverlayEnd()
    {
        // No completion callback is given to the pass controller here.
        PassController passController = new PassController(game.scorecard, currentPassData.passer, board);
        passController.PassTo(currentPassData);
    }

    public void PerformShoot(ShootData shootData)
    {
        currentShootData = shootData;

        // Basic shots skip both overlays. Other shots show the ability overlay, then the shoot
        // scene overlay, then shoot.
        if (shootData.abilityData.IsBasic)
        {
            OnShootSceneOverlayEndAction();
        }
        else
        {
            AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(
                Singleton<GameUIMenuDatabase>.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
            abilityOverlay.Init(gameCamera, team, shootData.shooter, shootData.abilityData.name, OnShootAbilityOverlayEnd);
        }
    }

    void OnShootAbilityOverlayEnd()
    {
        ShootSceneOverlay shootSceneOverlay = UnityEngine.Object.Instantiate(
            Singleton<GameUIMenuDatabase>.Instance.shootSceneOverlayPrefab).GetComponent<ShootSceneOverlay>();
        shootSceneOverlay.Init(currentShootData.abilityData.id, currentShootData.shooter, match.matchConfig.gameMode, OnShootSceneOverlayEndAction);
    }

    void OnShootSceneOverlayEndAction()
    {
        ShootController shootController = new ShootController(game.scorecard, currentShootData.shooter, board);
        shootController.ShootTo(currentShootData);
    }

    protected void PerformTackle(TackleData tackleData)
    {
        currentTackleData = tackleData;

        // Basic tackles skip both overlays and go straight to TackleController.
        if (tackleData.tackleAbilityData.IsBasic)
        {
            OnTackleSceneOverlayEndAction();
        }
        else
        {
            AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(
                Singleton<GameUIMenuDatabase>.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
            abilityOverlay.Init(gameCamera, team, tackleData.tackler, tackleData.tackleAbilityData.name, OnTackleAbilityOverlayEnd);
        }
    }

    void OnTackleAbilityOverlayEnd()
    {
        // longTackle skips the tackle scene overlay here; TackleController still shows it after
        // the tackler walks when the target is not adjacent.
        if (currentTackleData.tackleAbilityData.id == "longTackle")
        {
            OnTackleSceneOverlayEndAction();
        }
        else
        {
            TackleSceneOverlay tackleSceneOverlay = UnityEngine.Object.Instantiate(
                Singleton<GameUIMenuDatabase>.Instance.tackleSceneOverlayPrefab).GetComponent<TackleSceneOverlay>();
            tackleSceneOverlay.Init(currentTackleData.tackler, currentTackleData.dribbler, currentTackleData.tackleAbilityData, currentTackleData.dribbleAbilityData, match.matchConfig.gameMode, currentTackleData.tackleResult, OnTackleSceneOverlayEndAction);
        }
    }

    void OnTackleSceneOverlayEndAction()
    {
        TackleController tackleController = new TackleController(match, board, currentTackleData.tackler, currentTackleData.dribbler);
        // isAuto is always false from this path, and completion returns to
        // HandleOnDribbleOrTackleEnd.
        tackleController.Tackle(currentTackleData.tackleAbilityData, currentTackleData.dribbleAbilityData, currentTackleData.tackleIndex, currentTackleData.indexList, false, currentTackleData.tackleResult, HandleOnDribbleOrTackleEnd);
    }

    protected void PerformDribble(DribbleData dribbleData)
    {
        currentDribbleData = dribbleData;

        // Basic dribbles skip both the ability overlay and the tackle scene overlay.
        if (dribbleData.dribbleAbilityData.IsBasic)
        {
            OnDribbleSceneOverlayEndAction();
        }
        else
        {
            AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(
                Singleton<GameUIMenuDatabase>.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
            abilityOverlay.Init(gameCamera, team, currentDribbleData.dribbler, currentDribbleData.dribbleAbilityData.name, OnDribbleAbilityOverlayEnd);
        }
    }

    void OnDribbleAbilityOverlayEnd()
    {
        TackleSceneOverlay tackleSceneOverlay = UnityEngine.Object.Instantiate(
            Singleton<GameUIMenuDatabase>.Instance.tackleSceneOverlayPrefab).GetComponent<TackleSceneOverlay>();
        tackleSceneOverlay.Init(currentDribbleData.tackler, currentDribbleData.dribbler, currentDribbleData.tackleAbilityData, currentDribbleData.dribbleAbilityData, match.matchConfig.gameMode, currentDribbleData.tackleResult, OnDribbleSceneOverlayEndAction);
    }

    void OnDribbleSceneOverlayEndAction()
    {
        DribbleController dribbleController = new DribbleController(match, board, currentDribbleData.dribbler, currentDribbleData.tackler);
        dribbleController.Dribble(currentDribbleData.dribbleAbilityData, currentDribbleData.dribbleIndex, currentDribbleData.indexList, false, currentDribbleData.tackleResult, HandleOnDribbleOrTackleEnd);
    }

    /// <summary>
    /// A foul raises OnFoul and stops. A success while the dribbler's team is acting ends the user
    /// turn; in TackleController a success takes the ball from the dribbler. Any other result
    /// counts the action and continues.
    /// </summary>
    void HandleOnDribbleOrTackleEnd(TackleResult tackleResult)
    {
        if (tackleResult.IsFoul)
        {
            DispatchOnFoul(tackleResult);
        }
        else if (tackleResult.IsSuccess && game.match.currentTeam == tackleResult.dribbler.team)
        {
            MessageBus.instance.DispatchUserTurnEnded();
        }
        else
        {
            StartNextMove(true);
        }
    }

    public void CastAbility(Player player, CastAbilityData castAbilityData)
    {
        currentCastAbilityData = castAbilityData;

        // The camera moves to the caster only in auto mode or for an AI team.
        if (board.gameCamera.IsAuto || player.team.isAI) game.gameCamera.MoveToIndex(player.index);
        AbilityOverlay abilityOverlay = UnityEngine.Object.Instantiate(
            Singleton<GameUIMenuDatabase>.Instance.abilityOverlayPrefab).GetComponent<AbilityOverlay>();
        abilityOverlay.Init(gameCamera, team, player, castAbilityData.abilityData.name, OnAbilityOverlayEnd);
    }

    void OnAbilityOverlayEnd()
    {
        AbilityController abilityController = new AbilityController(board);
        abilityController.Execute(currentCastAbilityData, OnAbilityEnd);
    }

    void OnAbilityEnd()
    {
        // Casting costs the caster one move, read from numMoves when the ability ends.
        currentCastAbilityData.castPlayer.UpdateNumMoves(currentCastAbilityData.castPlayer.numMoves - 1);

        StartNextMove(true);
    }

    /// <summary>
    /// Defaults to a human team; TeamAIController overrides it to true.
    /// </summary>
    public virtual bool isAI { get { return false; } }

    public abstract void SetActive(bool isActive);
}
