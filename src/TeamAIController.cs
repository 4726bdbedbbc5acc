/// <summary>
/// Drives an AI team. StartNextMove asks an AIMoveExecuter, built with this controller, for the
/// next action unless the controller is paused. The public action methods build randomized pass,
/// shoot, tackle and dribble data from player parameters and hand it to the base class's Perform
/// methods. The move completion handler calls StartNextMove(true), so the next action follows and
/// is counted. StartTurn locks the camera and EndTurn unlocks it.
/// </summary>
public class TeamAIController : TeamController
{
    AIMoveExecuter aiMoveExecuter;
    Player currentPlayer;
    SquareIndex currentIndex;

    public bool isPaused;

    public TeamAIController(Game game, Match match, GameCamera gameCamera, Board board, Ball ball, Team team) : base(game, match, gameCamera, board, ball, team)
    {
        aiMoveExecuter = new AIMoveExecuter(this, game, board, team);
        // Takes the first input controller from the GUI manager.
        inputController = GUIManager.Instance.inputControllerArray[0];

        if (match.matchConfig.metaGameMode == MetaGameMode.Story)
        {
            isPaused = false;
        }
    }

    /// <summary>
    /// The base call zeroes the action count and starts each player. Then the pause is cleared, the
    /// camera is locked, the speed-up button is shown, and the first move starts without being
    /// counted.
    /// </summary>
    public override void StartTurn()
    {
        base.StartTurn();
        isPaused = false;

        game.gameCamera.SetLocked(true);
        game.scorecard.SetSpeedUpButtonActive(true);

        UnityEngine.Debug.Log("============== START TURN (" + team.teamConfig.name + ") ==============");
        StartNextMove(false);
    }

    public void EndTurn()
    {
        // Unlocks the camera and announces through the message bus that the user's turn has ended.
        game.gameCamera.SetLocked(false);
        MessageBus.instance.DispatchUserTurnEnded();

        UnityEngine.Debug.Log("============== END TURN (" + team.teamConfig.name + ") ==============");
    }

    public override void StartNextMove(bool increaseActionNumber)
    {
        // Calls made while paused are dropped, not queued.
        if (isPaused) return;
        aiMoveExecuter.ExecuteMove();
    }

    public override void Pause()
    {
        isPaused = true;
    }

    public void MoveTo(Player player, System.Collections.Generic.List<SquareIndex> indexList)
    {
        // A new MoveController per move. Its end resumes the turn with a counted action, and a
        // foul goes to the base class's OnFoul dispatch.
        MoveController moveController = new MoveController(gameCamera, match, player, game.actionMenu, board);
        moveController.MoveTo(indexList, HandleOnMoveEnd, HandleOnMoveFoul);
    }

    void HandleOnMoveEnd()
    {
        StartNextMove(true);
    }

    void HandleOnDribbleOrTackleEnd(TackleResult tackleResult)
    {
        if (tackleResult.IsFoul)
        {
            DispatchOnFoul(tackleResult);
        }
        else
        {
            StartNextMove(true);
        }
    }

    public void Pass(PassAction passAction)
    {
        PassData passData = new PassData();
        // Roll power is the passer's pass parameter plus the ability's power: 30 and 5 give 35,
        // which is fed to the team-bound random value.
        int power = passAction.passer.PassParam + passAction.abilityData.power;
        ActionMenuRandomParamValue passRandomValue = new ActionMenuRandomParamValue(power, passAction.passer.team);

        passData.passer = passAction.passer;
        passData.passToIndex = passAction.passIndex;
        passData.passRandomValue = passRandomValue;
        passData.abilityData = passAction.abilityData;

        PerformPass(passData);
    }

    public void Shoot(ShootAction shootAction)
    {
        ShootData shootData = new ShootData();
        int power = shootAction.shooter.ShootParam + shootAction.abilityData.power;
        ActionMenuRandomParamValue shootRandomValue = new ActionMenuRandomParamValue(power, shootAction.shooter.team);

        shootData.shootToIndex = shootAction.shootIndex;
        shootData.shooter = shootAction.shooter;
        // The keeper is always the opposing team's GK.
        shootData.keeper = shootAction.shooter.team.opponentTeam.GK;
        shootData.abilityData = shootAction.abilityData;
        shootData.shootRandomValue = shootRandomValue;

        PerformShoot(shootData);
    }

    void HandleOnShootEnd(bool success)
    {
        StartNextMove(true);
    }

    public override bool isAI
    {
        get { return true; }
    }

    public void DoTackle(TackleAction tackleAction)
    {
        // Uses the same randomized data builder as TackleController, so the result is fixed before
        // any animation plays.
        TackleData tackleData = TackleController.CreateRandomTackleData(board, tackleAction.tackler, tackleAction.dribbler, tackleAction.abilityId);
        PerformTackle(tackleData);
    }

    public void DoDribble(DribbleAction dribbleAction)
    {
        DribbleData dribbleData = DribbleController.CreateRandomDribbleData(board, dribbleAction.tackler, dribbleAction.dribbler, dribbleAction.abilityId);
        PerformDribble(dribbleData);
    }

    System.Collections.IEnumerator CheckForNextMove()
    {
        while (isPaused)
        {
            yield return new UnityEngine.WaitForSeconds(UnityEngine.Time.deltaTime);
        }

        StartNextMove(false);
    }

    /// <summary>
    /// Runs the executer directly, without the pause check in StartNextMove.
    /// </summary>
    public void ExecuteAINextMove()
    {
        aiMoveExecuter.ExecuteMove();
    }

    public override void SetActive(bool isActive)
    {

    }
}
