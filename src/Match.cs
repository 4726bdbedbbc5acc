/*
 * Holds live match state, meaning both teams, the clock, the half, and extra-time and shoot-out
 * flags. It answers end-of-match questions from that state. RetrieveUserMatchData merges this
 * result into the stored record for the fixture. The win flag and side-quest completions are never
 * lost. The best score is replaced only when the new result is better at the same difficulty or
 * was played on a harder one. Side quests are judged from the final score and each team's goal and
 * ability history.
 */
using System.Collections.Generic;

public class Match {
  public MatchConfig matchConfig;

  public Team p1Team;
  public Team p2Team;
  public float time;
  public int currentHalf;
  public bool onExtraTime;
  public bool onPKShootOut;

  public Team currentTeam;
  public Team currentTeamOnLeft;

  public Match() {}

  public UserMatchData RetrieveUserMatchData(
    UserMatchData currentUserMatchData,
    List<SideQuestData> sideQuestDataList
  ) {
    var userMatchData = new UserMatchData(
      currentUserMatchData.id,
      currentUserMatchData.index
    );

    var difficultyMode = Singleton<SettingsStore>.Instance.RetrieveSetting<string>(SettingsIds.difficultyMode);
    // Both differences are user goals minus opponent goals, from this match and from the stored
    // best.
    var currentScoreDifference = p1Team.Score - p2Team.Score;
    var highestScoreDifference = currentUserMatchData.userScore - currentUserMatchData.opponentScore;

    // A previous win stays recorded even if this match was lost.
    userMatchData.won = currentUserMatchData.won || HasP1Won;
    userMatchData.played = true;
    userMatchData.userScore = currentUserMatchData.userScore;
    userMatchData.opponentScore = currentUserMatchData.opponentScore;
    userMatchData.easyMode = currentUserMatchData.easyMode;
    userMatchData.hardMode = currentUserMatchData.hardMode;

    // At the same difficulty, the stored score is replaced only by a bigger margin. A stored 2-1
    // (1) gives way to 3-1 (2), but not to 2-2.
    if (IsDifficultyModeSame(currentUserMatchData, difficultyMode)) {
      if (currentScoreDifference > highestScoreDifference) {
        userMatchData.userScore = p1Team.Score;
        userMatchData.opponentScore = p2Team.Score;
        userMatchData.easyMode = difficultyMode == DifficultyMode.Easy.ToString();
        userMatchData.hardMode = difficultyMode == DifficultyMode.Hard.ToString();
      }
    }
    else if (IsDifficultyModeHigher(currentUserMatchData, difficultyMode) || !currentUserMatchData.played) {
      userMatchData.userScore = p1Team.Score;
      userMatchData.opponentScore = p2Team.Score;
      userMatchData.easyMode = difficultyMode == DifficultyMode.Easy.ToString();
      userMatchData.hardMode = difficultyMode == DifficultyMode.Hard.ToString();
    }

    // Loops over the stored array's length and reads sideQuestDataList at the same index, so the
    // list needs at least that many entries. Completions are sticky.
    for (int i = 0; i < currentUserMatchData.sideQuestComplete.Length; i++) {
      var sideQuestData = sideQuestDataList[i];
      userMatchData.sideQuestComplete[i] =
        currentUserMatchData.sideQuestComplete[i] ||
        HasCompletedSideObjective(sideQuestData);
    }

    return userMatchData;
  }

  /// <summary>
  /// The stored difficulty is read from the flags: easy first, then hard, and neither means Normal.
  /// </summary>
  bool IsDifficultyModeSame(UserMatchData matchData, string difficultyMode) {
    if (matchData.easyMode) {
      return difficultyMode == DifficultyMode.Easy.ToString();
    }
    if (matchData.hardMode) {
      return difficultyMode == DifficultyMode.Hard.ToString();
    }
    return difficultyMode == DifficultyMode.Normal.ToString();
  }

  /// <summary>
  /// Order is Easy &lt; Normal &lt; Hard; nothing ranks above a stored hard result.
  /// </summary>
  bool IsDifficultyModeHigher(UserMatchData matchData, string difficultyMode) {
    if (matchData.easyMode) {
      return difficultyMode == DifficultyMode.Normal.ToString() || difficultyMode == DifficultyMode.Hard.ToString();
    }
    if (matchData.hardMode) {
      return false;
    }
    return difficultyMode == DifficultyMode.Hard.ToString();
  }

  public bool HasCompletedSideObjective(SideQuestData sideQuestData) {
    var goalDifference = p1Team.Score - p2Team.Score;

    if (sideQuestData.type == SideQuestData.Type.WinMatch) {
      // Goal difference must be strictly positive; a draw does not count.
      return goalDifference > 0;
    }

    if (sideQuestData.type == SideQuestData.Type.ScoreGoals) {
      return p1Team.Score >= sideQuestData.intValue;
    }

    if (sideQuestData.type == SideQuestData.Type.DontConcede) {
      return p2Team.Score <= sideQuestData.intValue;
    }

    if (sideQuestData.type == SideQuestData.Type.InflictStatus) {
      // This checks statuses suffered by the opponent team.
      return p1Team.opponentTeam.HasBeenInflictedStatus(sideQuestData.stringValue);
    }

    if (sideQuestData.type == SideQuestData.Type.DontUseAbilities) {
      return p1Team.UsedAbilityList.Count == 0;
    }

    if (sideQuestData.type == SideQuestData.Type.UseAbility) {
      return p1Team.HasUsedAbility(sideQuestData.stringValue);
    }

    if (sideQuestData.type == SideQuestData.Type.DontScoreFirst) {
      // Only goals filed under the first-half id count, so first-half extra-time goals do not.
      var goalDataList = p1Team.RetrieveGoalListScoredInHalf(GoalId.firstHalf);
      return goalDataList.Count == 0;
    }

    if (sideQuestData.type == SideQuestData.Type.DontScoreSecond) {
      var goalDataList = p1Team.RetrieveGoalListScoredInHalf(GoalId.secondHalf);
      return goalDataList.Count == 0;
    }

    if (sideQuestData.type == SideQuestData.Type.ScoreWithAbility) {
      return p1Team.HasScoreWithAbility(sideQuestData.stringValue);
    }

    if (sideQuestData.type == SideQuestData.Type.WinByPKShootOut) {
      // A shoot-out win needs onPKShootOut set and a lead.
      return onPKShootOut && goalDifference > 0;
    }

    return false;
  }

  public bool HasP1Won {
    get { return p1Team.Score > p2Team.Score; }
  }

  public bool IsTimeUp {
    // The clock counts down; zero or below means time is up.
    get { return time <= 0; }
  }

  public bool IsDraw {
    get { return p1Team.Score == p2Team.Score; }
  }

  public bool HasEnded {
    get {
      // The match can end only in the last half. With extra time, a draw there ends it only once
      // extra time is being played; e.g. 1-1 with onExtraTime false is not over.
      if (currentHalf == matchConfig.numHalves) {
        if (matchConfig.useExtraTime) {
          return onExtraTime || !IsDraw;
        }
        return true;
      }

      return false;
    }
  }

  public bool HasPKEnded {
    get {
      if (HasEnded) {
        // A drawn match with penalties enabled ends only once the shoot-out is flagged.
        if (IsDraw && matchConfig.usePK) {
          return onPKShootOut;
        }
        return true;
      }
      return false;
    }
  }

  public string CurrentHalfId {
    get {
      if (currentHalf == 1) {
        // Half 1 maps to the first-half id or the extra-time version. Every other half number maps
        // to the second-half id or its extra-time version.
        return !onExtraTime ? GoalId.firstHalf : GoalId.firstHalfET;
      }

      return !onExtraTime ? GoalId.secondHalf : GoalId.secondHalfET;
    }
  }
}
