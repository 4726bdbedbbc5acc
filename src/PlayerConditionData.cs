/*
 * Holds a player's base level, experience and stat values, and derives the player's level from the
 * team level plus experience. ParameterProgression supplies the per-stat growth rates that scale
 * with level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerConditionData {
    public string playerId;
    public int baseLevel;
    private int _exp;
    public Dictionary<string, int> stats;

    public PlayerConditionData() {}

    /// <summary>
    /// Copies stats into a new dictionary, so the copy can change its stats without touching the
    /// source. Exp passes through the clamping setter.
    /// </summary>
    public PlayerConditionData(PlayerConditionData playerConditionData) {
        playerId = playerConditionData.playerId;
        baseLevel = playerConditionData.baseLevel;
        Exp = playerConditionData.Exp;
        stats = new Dictionary<string, int>(playerConditionData.stats);
    }

    public int Exp {
        get { return Mathf.Clamp(_exp, 0, GameConfig.MaxExp); }
        set { _exp = Mathf.Clamp(value, 0, GameConfig.MaxExp); }
    }

    /// <summary>
    /// Multiplies the stat's rate by the level and floors the result: level 10 with pass at 0.75
    /// gives 7. An unknown stat id throws KeyNotFoundException.
    /// </summary>
    public int RetrieveDeltaProgressionParameter(int playerLevel, string statId) {
        return Mathf.FloorToInt(ParameterProgression.LinearFunction[statId] * playerLevel);
    }

    /// <summary>
    /// Each full LevelUpExp of experience adds one level. With baseLevel 2, Exp 250 and LevelUpExp
    /// 100, extraLevel is 4; a team level of 5 then gives 9, which is clamped to the range 0 to
    /// maxLevel.
    /// </summary>
    public int RetrieveLevel(int teamLevel, int maxLevel) {
        int extraLevel = baseLevel + Exp / GameConfig.LevelUpExp;
        return Mathf.Clamp(teamLevel + extraLevel, 0, maxLevel);
    }

    /// <summary>
    /// Experience gained within the current level, which is 50 in the example above.
    /// </summary>
    public int RetrieveLevelExp() {
        return Exp % GameConfig.LevelUpExp;
    }
}

public class ParameterProgression {

    /// <summary>
    /// Filled on first read and reused afterwards. Its keys match the stat keys that
    /// PlayerConditionDatabase stores.
    /// </summary>
    private static Dictionary<string, float> _LinearFunction;
    public static Dictionary<string, float> LinearFunction {
        get {
            if(_LinearFunction == null) {
                _LinearFunction = new Dictionary<string, float>();
                _LinearFunction.Add("maxSP", 5f);
                _LinearFunction.Add("maxAP", 1f);
                _LinearFunction.Add("pass", 0.75f);
                _LinearFunction.Add("shoot", 0.75f);
                _LinearFunction.Add("dribble", 0.75f);
                _LinearFunction.Add("tackle", 0.75f);
                _LinearFunction.Add("block", 1.25f);
                _LinearFunction.Add("save", 1.5f);
            }

            return _LinearFunction;
        }
    }
}
