/// <summary>
/// Plays out one tackle whose result is already decided. Tackle stores the abilities, result and
/// end callback, then tackles at once if the target square is adjacent. Otherwise the tackler first
/// walks the given path, the tackle scene overlay plays, and then the tackle runs. When the tackler
/// reports the tackle ended, the ball moves on success and a status is inflicted. Experience and TP
/// go to the winner, the ability cost is charged, the camera lock is reset and the callback
/// receives the result. The static CreateRandomTackleData builds that result and path without user
/// input.
/// </summary>
public class TackleController
{
    /// <summary>
    /// Set by Tackle and invoked last in HandleOnTackleEnded with the stored result; a null
    /// callback is skipped.
    /// </summary>
    private System.Action<TackleResult> onTackleEndAction;

    private Match match;
    private Board board;
    private Player tackler;
    private Player dribbler;

    /// <summary>
    /// Stored by Tackle so the move-first path, which resumes through argument-less event handlers,
    /// can still reach the target, both abilities and the precomputed result.
    /// </summary>
    private SquareIndex tackleIndex;
    private AbilityData tackleAbility;
    private AbilityData dribbleAbility;
    private TackleResult tackleResult;

    public TackleController(Match match, Board board, Player tacklePlayer, Player dribblePlayer)
    {
        this.match = match;
        this.board = board;
        this.tackler = tacklePlayer;
        this.dribbler = dribblePlayer;
    }

    /// <summary>
    /// tackleResult is decided before this call, so this method only stages and applies it.
    /// tackleIndexList is used only when the target is not adjacent, and isAuto reaches the player
    /// only on the adjacent path.
    /// </summary>
    public void Tackle(AbilityData tackleAbility, AbilityData dribbleAbility, SquareIndex tackleIndex, System.Collections.Generic.List<SquareIndex> tackleIndexList, bool isAuto, TackleResult tackleResult, System.Action<TackleResult> onEndAction)
    {
        this.tackleIndex = tackleIndex;
        this.tackleAbility = tackleAbility;
        this.dribbleAbility = dribbleAbility;
        this.tackleResult = tackleResult;
        this.onTackleEndAction = onEndAction;

        int adjacentIndexRange = tackleAbility.value + 1;
        bool isInAdjacentIndex = board.IsIndexAdjacent(tackler.index, tackleIndex, true, false);

        // Adjacent target: tackle now. Otherwise the tackler walks first and the tackle resumes
        // from HandleOnTackleMoveEnded.
        if (isInAdjacentIndex)
        {
            DoTackle(tackleIndex, isAuto, tackleResult);
        }
        else
        {
            MoveToTackle(tackleIndexList);
        }
    }

    private void DoTackle(SquareIndex tackleIndex, bool isAuto, TackleResult tackleResult)
    {
        tackler.Tackle(tackleIndex, this.tackleAbility, this.dribbleAbility, isAuto, tackleResult);
        // The handler removes itself when it runs, so each DoTackle call handles one end event.
        tackler.onTackleEnded += HandleOnTackleEnded;
        // The camera follows the target only in auto mode or for an AI tackler, but it is locked
        // in every case until HandleOnTackleEnded resets it.
        if (board.gameCamera.IsAuto || tackler.team.isAI) board.gameCamera.MoveToIndex(tackleIndex);
        board.gameCamera.SetLocked(true);
    }

    private void MoveToTackle(System.Collections.Generic.List<SquareIndex> tackleIndexList)
    {
        tackler.Move(tackleIndexList, false);
        // Completion arrives through OnMoveEnded rather than a callback argument.
        tackler.OnMoveEnded += HandleOnTackleMoveEnded;
        if (board.gameCamera.IsAuto || tackler.team.isAI) board.gameCamera.MoveToIndex(tackleIndex);
        board.gameCamera.SetLocked(true);
    }

    private void HandleOnTackleMoveEnded()
    {
        // Unsubscribing first stops a later move by the same player from replaying this tackle.
        tackler.OnMoveEnded -= HandleOnTackleMoveEnded;
        // The overlay is given the already-decided result and calls OnTackleSceneOverlayEndAction
        // when it finishes.
        TackleSceneOverlay tackleSceneOverlay = UnityEngine.Object.Instantiate(Singleton<GameUIMenuDatabase>.Instance.tackleSceneOverlayPrefab).GetComponent<TackleSceneOverlay>();
        tackleSceneOverlay.Init(tackler, dribbler, tackleAbility, dribbleAbility, match.matchConfig.gameMode, tackleResult, OnTackleSceneOverlayEndAction);
    }

    private void OnTackleSceneOverlayEndAction()
    {
        // After walking, the tackle always runs with isAuto false, whatever was passed to Tackle.
        DoTackle(tackleIndex, false, tackleResult);
    }

    private void HandleOnTackleEnded()
    {
        tackler.onTackleEnded -= HandleOnTackleEnded;

        // On success the ball leaves the dribbler before it is given to the tackler. The dribbler
        // then gets the tackle ability's status, with the outcome taken from the precomputed
        // result.
        if (tackleResult.IsSuccess)
        {
            dribbler.RemoveBall();
            tackler.GiveBall(true);
            dribbler.InflictStatus(tackleAbility.status, tackleResult.tackleInflictedStatusResult);
        }

        // Win rewards the tackler with tackle experience and TP, and Lose rewards the dribbler
        // with dribble values. Any other result value grants neither.
        if (tackleResult.result == TackleResult.Result.Win)
        {
            // Experience depends on the earner's team config and the opposing team's level.
            tackler.playerConfig.playerCondition.AddExp(tackler.team.teamConfig, ExpValues.Tackle, tackler.team.opponentTeam.teamConfig.level);
            tackler.playerConfig.playerCondition.AddTp(TpValues.Tackle);
        }
        else if (tackleResult.result == TackleResult.Result.Lose)
        {
            dribbler.playerConfig.playerCondition.AddExp(dribbler.team.teamConfig, ExpValues.Dribble, dribbler.team.opponentTeam.teamConfig.level);
            dribbler.playerConfig.playerCondition.AddTp(TpValues.Dribble);
        }

        // The ability cost is charged whatever the outcome.
        tackler.ApplyAbilityCost(tackleAbility);
        // The camera stays locked if the acting team is AI; otherwise it is handed back to the
        // user.
        board.gameCamera.SetLocked(match.currentTeam.isAI);

        // The callback runs last, so listeners see the ball, status and rewards already updated.
        if (onTackleEndAction != null)
        {
            onTackleEndAction(tackleResult);
        }
    }

    /// <summary>
    /// Looks up the chosen tackle ability and the fixed dribble ability, then rolls one value from
    /// each player's tackle or dribble parameter. AutoTackleExecuter decides the result from the
    /// two rolls. The tackle targets the dribbler's current square, and the path comes from the
    /// board for that ability.
    /// </summary>
    public static TackleData CreateRandomTackleData(Board board, Player tackler, Player dribbler, string abilityId)
    {
        AbilityData tackleAbilityData = AbilityDatabase.RetrieveAbilityData(abilityId);
        AbilityData dribbleAbilityData = AbilityDatabase.RetrieveAbilityData("dribble");

        ActionMenuRandomParamValue tackleRand = new ActionMenuRandomParamValue(tackler.TackleParam, tackler.team);
        ActionMenuRandomParamValue dribbleRand = new ActionMenuRandomParamValue(dribbler.DribbleParam, dribbler.team);

        TackleResult.Result tackleResultT = AutoTackleExecuter.RetrieveTackleResult(tackler, tackleRand.randomValue, dribbleRand.randomValue);
        TackleResult tackleResult = new TackleResult(tackleResultT, tackler, dribbler, tackleRand, dribbleRand, tackleAbilityData, dribbleAbilityData);

        System.Collections.Generic.List<SquareIndex> indexList = board.RetrieveTackleOrDribbleMoveIndexList(tackler.index, dribbler.index, tackleAbilityData);

        TackleData result = new TackleData()
        {
            tackleIndex = dribbler.index,
            indexList = indexList,
            tackleResult = tackleResult,
            tackler = tackler,
            dribbler = dribbler,
            tackleAbilityData = tackleAbilityData,
            dribbleAbilityData = dribbleAbilityData,
            tackleRandomValue = tackleRand,
            dribbleRandomValue = dribbleRand
        };

        return result;
    }
}
