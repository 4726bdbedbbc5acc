/// <summary>
/// Outcome of one tackle. The constructor asks PlayerStatusManager whether each side's ability
/// status lands on the opponent: the tackle's status on the dribbler, and the dribble's on the
/// tackler. IsSuccess holds only for Win, and IsFoul for either card. Both abilities must be
/// non-null, because their status is read.
/// </summary>
public class TackleResult {
    public enum Result {
        Win,
        Lose,
        YellowCard,
        RedCard
    }

    public Result result;
    public Player tackler;
    public Player dribbler;
    public InflictedStatusResult tackleInflictedStatusResult;
    public InflictedStatusResult dribbleInflictedStatusResult;

    public TackleResult(Result result, Player tackler, Player dribbler, ActionMenuRandomParamValue tackleRandomValue, ActionMenuRandomParamValue dribbleRandomValue, AbilityData tackleAbilityData, AbilityData dribbleAbilityData) {
        this.result = result;
        this.tackler = tackler;
        this.dribbler = dribbler;
        tackleInflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(tackleAbilityData.status, dribbler);
        dribbleInflictedStatusResult = PlayerStatusManager.RetrieveHasInflictedStatus(dribbleAbilityData.status, tackler);
    }

    public bool IsSuccess {
        get { return result == Result.Win; }
    }

    public bool IsFoul {
        get { return result == Result.YellowCard || result == Result.RedCard; }
    }
}
