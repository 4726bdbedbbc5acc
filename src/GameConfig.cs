/*
 * Gathers gameplay constants for match rules, progression, ability and status effects, plus
 * helpers that format match time and half names and build duration and team-level menu options.
 * Most members are compile-time constants. A few static fields, such as the save id and base
 * player levels, can be changed at run time. The extra-time lookup relies on two index-aligned
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig {
    public static string gameSaveId = "GameSave01";

    public const string firstMatchId = "nationalCupGroupRound1";

    public const float rayDistance = 50f;
    public const float minRandomValue = 0.75f;
    public const float maxRandomValue = 1.25f;

    public const int LevelUpExp = 100;
    public static int MaxExp
    {
        get
        {
            // 49 level-ups of LevelUpExp each, which is 4900, matching the gap from level 1 to
            // MaxLevel 50.
            return 49 * LevelUpExp;
        }
    }

    public const int MaxLevel = 50;
    public static int NationalCupPlayerBaseLevel = 1;
    public static int WorldCupPlayerBaseLevel = 7;

    public const int NumBenchPlayers = 5;
    public const int NumUnnominatedPlayers = 5;

    public const float TiredModifier = 0.75f;
    public const float RainStatModifier = 0.75f;
    public const float HeatSPModifier = 1.5f;

    public const float HalfTimeRecoverSPValue = 0.5f;
    public const float ExtraTimeRecoverSPValue = 0.15f;

    public const float AISPAndAPCostModifier = 0.75f;

    public const int BaseSquareMoveSP = 10;

    public const int numSideQuestsInAMatch = 3;

    public const float PoisonSPPercentage = 0.1f;
    public const float RegenSPPercentage = 0.05f;
    public const float DamageSPPercentage = 0.25f;

    public const int BarrierRange = 2;

    public static int boardLayerMask
    {
        get
        {
            // Zero marks the mask as not yet computed, so the layer lookup runs on the first read
            // and the result is cached.
            if (_boardLayerMask == 0)
            {
                // An unknown layer name makes NameToLayer return -1. C# masks the shift count to
                // 31, so the mask becomes int.MinValue.
                _boardLayerMask = 1 << LayerMask.NameToLayer(LayerNames.BoardLayer);
            }

            return _boardLayerMask;
        }
    }
    static int _boardLayerMask = 0;

    public const int numPlayersInTeam_SevenASide = 7;
    public const int numPlayersInTeam_ElevenASide = 11;

    public const int blockPowerPerSquare = 10;

    public const int MaxDisabledPlayers_SevenASide = 2;
    public const int MaxDisabledPlayers_ElevenASide = 3;
    public const int GKDashSavePower = 5;

    public const float UserBallHitPostProbability = 0.1f;
    public const float AIBallHitPostProbability = 0.2f;
    public const float PKShootModifier = 1.5f;

    public const int numMoveSquares_SevenASide = 2;
    public const int numMoveSquares_ElevenASide = 3;

    public const int numPassSquares_SevenASide = 5;
    public const int numPassSquares_ElevenASide = 7;
    public const int numPassSquares_SevenASide_InRain = 4;
    public const int numPassSquares_ElevenASide_InRain = 5;

    public const int numPlayerSubs_SevenASide = 2;
    public const int numPlayerSubs_ElevenASide = 3;

    public const int storyModeMatchDuration = 20;
    /// <summary>
    /// Each entry lines up by index with ExtraTimeDurationValues, so a 20-minute match maps to 5
    /// minutes of extra time.
    /// </summary>
    public static readonly int[] DurationValues = new int[] { 10, 20, 30 };
    public static readonly int[] ExtraTimeDurationValues = new int[] { 5, 5, 10 };

    public const int NumMovesPerTurn = 2;
    public const int NumTacklesPerTurn = 1;

    public static string RetrieveMatchHalfName(Match match)
    {
        // Any half other than 1 is reported as the second half, in normal or extra time.
        if (match.currentHalf == 1)
        {
            if (match.onExtraTime)
            {
                return LocalisationManager.Retrieve("1et");
            }
            else
            {
                return LocalisationManager.Retrieve("1h");
            }
        }
        else
        {
            if (match.onExtraTime)
            {
                return LocalisationManager.Retrieve("2et");
            }
            else
            {
                return LocalisationManager.Retrieve("2h");
            }
        }
    }

    public static string RetrieveMatchTime(Match match)
    {
        string minute = formatNumber(Mathf.FloorToInt(match.time));
        // The whole part of match.time becomes the minutes and the first two decimals become the
        // seconds, so 12.345 shows as "12:34" and the second field runs from 00 to 99.
        string seconds = formatNumber(Mathf.FloorToInt((match.time % 1) * 100));

        return minute + ":" + seconds;
    }

    public static int RetrieveExtraTimeDurationByDuration(int duration)
    {
        for (int i = 0; i < DurationValues.Length; i++)
        {
            if (DurationValues[i] == duration)
            {
                return ExtraTimeDurationValues[i];
            }
        }

        // Durations not in the table fall back to the first entry. The menu's 15 and 25 both give
        // 5.
        return ExtraTimeDurationValues[0];
    }

    public static string formatNumber(float number)
    {
        // Pads single digits with a leading zero, so 7 becomes "07" and 12 stays "12".
        return number < 10 ? "0" + number.ToString() : number.ToString();
    }

    public const int ArcadeModeNumTeams = 8;
    public const int TournamentModeNumRounds = 3;

    public const float AITurnSpeedUpFactor = 2f;

    public const float EasyModeStatModifier = 0.8f;
    public const float NormalModeStatModifier = 0.9f;
    public const float HardModeStatModifier = 1f;

    public static List<MultiButtonPair> RetrieveDurationMultiButtonPairList()
    {
        List<MultiButtonPair> multiButtonPairList = new List<MultiButtonPair>();
        multiButtonPairList.Add(new MultiButtonPair("10.00", 10));
		multiButtonPairList.Add(new MultiButtonPair("15.00", 15));
		// The "20.00" label holds its value only while storyModeMatchDuration is 20.
		multiButtonPairList.Add(new MultiButtonPair("20.00", storyModeMatchDuration));
		multiButtonPairList.Add(new MultiButtonPair("25.00", 25));
		multiButtonPairList.Add(new MultiButtonPair("30.00", 30));

        return multiButtonPairList;
    }

    public static List<MultiButtonPair> RetrieveTeamLevelMultiButtonPairList()
    {
        List<MultiButtonPair> multiButtonPairList = new List<MultiButtonPair>();
        // Each pair joins a display label with its numeric value, here team levels 5, 10 and 15.
        multiButtonPairList.Add(new MultiButtonPair("5", 5));
		multiButtonPairList.Add(new MultiButtonPair("10", 10));
		multiButtonPairList.Add(new MultiButtonPair("15", 15));

        return multiButtonPairList;
    }
}
