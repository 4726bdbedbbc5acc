/*
 * Holds one tackle's inputs and outcome: both players, their abilities and rolls, the tackle
 * square and a square list.
 */
using System.Collections.Generic;

public class TackleData
{
    public SquareIndex tackleIndex;
    public List<SquareIndex> indexList;
    public TackleResult tackleResult;
    public Player tackler;
    public Player dribbler;
    public AbilityData tackleAbilityData;
    public AbilityData dribbleAbilityData;
    public ActionMenuRandomParamValue tackleRandomValue;
    public ActionMenuRandomParamValue dribbleRandomValue;
}
