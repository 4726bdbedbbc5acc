/*
 * Rolls an integer between two bounds, both inclusive, because the int form of Random.Range
 * excludes its maximum and the code adds 1. The one-parameter form scales the parameter by
 * GameConfig's min and max factors and floors both.
 */
using UnityEngine;

public class ActionMenuRandomParamValue {
    public int minValue { get; private set; }
    public int maxValue { get; private set; }
    public int randomValue { get; private set; }

    public ActionMenuRandomParamValue(int param, Team team)
        : this(Mathf.FloorToInt(param * GameConfig.minRandomValue), Mathf.FloorToInt(param * GameConfig.maxRandomValue), team) {
    }

    public ActionMenuRandomParamValue(int minValue, int maxValue, Team team) {
        this.minValue = minValue;
        this.maxValue = maxValue;
        randomValue = Random.Range(minValue, maxValue + 1);
    }
}
