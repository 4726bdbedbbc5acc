/*
 * A plain data holder for one dribble attempt: both players, the squares involved, the abilities
 * and random values each side used, and the tackle outcome. It has no behaviour of its own.
 */
using System.Collections.Generic;

public class DribbleData
{
    public SquareIndex dribbleIndex;
    public List<SquareIndex> indexList;
    public TackleResult tackleResult;
    public Player tackler;
    public Player dribbler;
    public AbilityData tackleAbilityData;
    public AbilityData dribbleAbilityData;
    public ActionMenuRandomParamValue tackleRandomValue;
    public ActionMenuRandomParamValue dribbleRandomValue;
}
