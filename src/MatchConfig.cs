/*
 * Describes how a match is set up: mode, tournament, both teams and their controllers, timing,
 * extra time, penalties and weather. Field initialisers supply the defaults. Eleven-a-side, two AI
 * teams, two halves of duration 10 and a turn time of 1 apply unless changed. Derived properties
 * turn these choices into squad sizes, substitutions, extra-time length, movement cost and the
 * number of human teams.
 */
using System;

[Serializable]
public class MatchConfig {
  public string id;
  public MetaGameMode metaGameMode;
  public string gameMode = GameMode.ElevenASide;
  public string tournamentId = TournamentId.NationalCup;
  public TeamConfig p1TeamConfig;
  public TeamConfig p2TeamConfig;
  public string p1TeamControlerMode = TeamMode.AI;
  public string p2TeamControlerMode = TeamMode.AI;
  public bool useExtraTime;
  public bool usePK;
  public float turnTime = 1;
  public int numHalves = 2;
  public int duration = 10;
  public Weather weather;

  public LeagueData currentLeagueData;
  public TournamentData currentTournamentData;
  /// <summary>
  /// Only gameMode is replaced; every other field keeps its initialiser.
  /// </summary>
  public MatchConfig(string gameMode) {
    this.gameMode = gameMode;
  }

  public int ExtraTimeDuration {
    get {
      return GameConfig.RetrieveExtraTimeDurationByDuration(duration);
    }
  }

  public int NumPlayerSubs {
    get {
      // Any mode other than SevenASide gets the eleven-a-side counts.
      return gameMode == GameMode.SevenASide ? GameConfig.numPlayerSubs_SevenASide : GameConfig.numPlayerSubs_ElevenASide;
    }
  }

  public int NumPlayersInTeam {
    get {
      return gameMode == GameMode.SevenASide ? GameConfig.numPlayersInTeam_SevenASide : GameConfig.numPlayersInTeam_ElevenASide;
    }
  }

  public int SquareMoveSP {
    get {
      // Hot weather raises the cost from 10 to 15; every other weather keeps 10.
      return weather == Weather.Hot ? 15 : 10;
    }
  }

  public int NumUserTeams {
    get {
      // Two User controllers give 2, one gives 1, and none gives 0.
      if (p1TeamControlerMode == TeamMode.User && p2TeamControlerMode == TeamMode.User) {
        return 2;
      }

      if (p1TeamControlerMode == TeamMode.User || p2TeamControlerMode == TeamMode.User) {
        return 1;
      }

      return 0;
    }
  }
}
