/*
 * Keeps platform stats and unlocked achievements in memory across scenes; Initialise marks it
 * ready, and IsAuthenticated simply reports that flag.
 */
using System.Collections.Generic;

public class PlatformManager : Singleton<PlatformManager>
{
    public bool hasBeenInitialized { get; private set; }
    public Dictionary<string, int> statValues = new Dictionary<string, int>();
    public List<AchievementData> unlockedAchievements = new List<AchievementData>();

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Initialise()
    {
        hasBeenInitialized = true;
    }

    public bool IsAuthenticated
    {
        get
        {
            return hasBeenInitialized;
        }
    }

    public void UpdateStatValue(string statId, int value)
    {
        // Overwrites any earlier value for the same stat id.
        statValues[statId] = value;
    }

    public void UnlockAchievement(AchievementData achievementData)
    {
        // Repeat unlocks are ignored, so each achievement appears once in the list.
        if (!unlockedAchievements.Contains(achievementData))
        {
            unlockedAchievements.Add(achievementData);
        }
    }
}
