/*
 * Builds the story match achievement list on the first read and then returns that same cached
 * list. A match with id X gives the id "Win_X".
 */
using System.Collections.Generic;

public static class AchievementDatabase {
    private static List<AchievementData> matchAchievementIdList;

    // One achievement for winning each story match, in match order.
    public static List<AchievementData> MatchAchievementIdList {
        get {
            if (matchAchievementIdList == null) {
                matchAchievementIdList = MatchDatabase.RetrieveMatchDataList().ConvertAll(matchData => new AchievementData("Win_" + matchData.id));
            }
            return matchAchievementIdList;
        }
    }
}
