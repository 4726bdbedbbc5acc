/*
 * Models a league: it builds a round-robin fixture list from the teams, plays matches in order,
 * keeps each team's table statistics and converts the whole league to and from JSON. Progress is
 * derived rather than stored: the current round is the first with an unplayed match, and inside it
 * the round's cursor names the current match. EndCurrentMatch credits that match to both teams'
 * LeagueTeamData through the id dictionary built in Init, then advances the cursor.
 * SimulateAIMatches repeats this with random scores while the current match is an AI match.
 */
using System.Collections.Generic;
using System.Json;
using System.Linq;
using UnityEngine;

public class LeagueData {

    /// <summary>
    /// Maps each team's config id to its table entry so results can be credited by id. Filled in
    /// Init, so team ids must be unique or Dictionary.Add throws.
    /// </summary>
    Dictionary<string, LeagueTeamData> teamDataDictionary;

    public LeagueData(string leagueDataId, string leagueName, string gameMode, List<LeagueTeamData> teamDataList) {
        this.leagueDataId = leagueDataId;
        // A round-robin over n teams needs n - 1 rounds. For example, 8 teams play 7 rounds of 4
        // matches.
        int numRounds = teamDataList.Count - 1;
        List<CompetitionRoundData> roundDataList = CalculateFixtures(numRounds, teamDataList);
        CompetitionData competitionData = new CompetitionData(leagueName, gameMode, numRounds, roundDataList);
        Init(competitionData, teamDataList);
    }

    public LeagueData(CompetitionData competitionData, List<LeagueTeamData> teamDataList) {
        Init(competitionData, teamDataList);
    }

    #region GET - SET

    public string leagueDataId {
        get;
        private set;
    }

    public CompetitionData competitionData {
        get;
        private set;
    }

    public List<LeagueTeamData> teamDataList {
        get;
        private set;
    }

    #endregion

    #region INIT

    private void Init(CompetitionData competitionData, List<LeagueTeamData> teamDataList) {
        this.teamDataList = teamDataList;
        this.competitionData = competitionData;

        teamDataDictionary = new Dictionary<string, LeagueTeamData>();
        foreach (LeagueTeamData teamData in teamDataList) {
            teamDataDictionary.Add(teamData.teamData.teamConfig.id, teamData);
        }
    }

    #endregion

    #region LEAGUE DATA

    public static LeagueData ParseJsonToLeagueData(string json) {
        JsonObject jsonObject = JsonValue.Parse(json) as JsonObject;
        return ParseJsonToLeagueData(jsonObject);
    }

    public static LeagueData ParseJsonToLeagueData(JsonObject jsonObject) {
        string id = JsonDataHelper.JsonValueToString(jsonObject[LeagueDataJsonParam.LeagueDataId].ToString());
        JsonObject competitionDataJson = jsonObject[LeagueDataJsonParam.CompetitionData] as JsonObject;
        CompetitionData competitionData = CompetitionData.ParseJsonToCompetitionData(competitionDataJson);
        
        // The team list is re-parsed from its JSON text before each entry becomes a
        // LeagueTeamData.
        JsonArray jsonArray = JsonValue.Parse(jsonObject[LeagueDataJsonParam.TeamList].ToString()) as JsonArray;
        List<LeagueTeamData> teamDataList = JsonDataHelper.JsonArrayToDataList(jsonArray, LeagueTeamData.ParseJsonToLeagueTeamData);

        LeagueData leagueData = new LeagueData(competitionData, teamDataList);
        leagueData.competitionData = competitionData;
        // The id is set after construction because the restoring constructor takes no id.
        leagueData.leagueDataId = id;
        return leagueData;
    }

    public static string ParseLeagueDataToJson(LeagueData leagueData) {
        JsonObject json = new JsonObject();
        JsonObject competitionDataJson = CompetitionData.ParseCompetitionDataToJson(leagueData.competitionData);
        JsonArray teamDataListJson = JsonDataHelper.DataListToJsonArray(leagueData.teamDataList, LeagueTeamData.ParseLeagueTeamDataToJson);
        json.Add(LeagueDataJsonParam.LeagueDataId, leagueData.leagueDataId);
        json.Add(LeagueDataJsonParam.CompetitionData, competitionDataJson);
        json.Add(LeagueDataJsonParam.TeamList, teamDataListJson);
        return json.ToString();
    }

    #endregion

    #region FIXTURES SCHEDULING - Round-Robin tournament

    /// <summary>
    /// Circle method: the last team stays fixed in match 0 of every round, while the other n - 1
    /// teams rotate one slot per round and pair off from opposite ends. With 4 teams, round 0 gives
    /// 0 v 3 and 1 v 2, round 1 gives 1 v 3 and 2 v 0, and round 2 gives 2 v 3 and 0 v 1, so each
    /// pair meets once.
    /// </summary>
    public List<CompetitionRoundData> CalculateFixtures(int numRounds, List<LeagueTeamData> teamDataList) {
        int numMatchesPerRound = teamDataList.Count / 2;

        List<CompetitionRoundData> roundDataList = new List<CompetitionRoundData>();
        for (int roundId = 0; roundId < numRounds; roundId++) {
            List<CompetitionMatchData> matchDataList = new List<CompetitionMatchData>();
            for (int matchId = 0; matchId < numMatchesPerRound; matchId++) {
                int homeId = (roundId + matchId) % (teamDataList.Count - 1);
                int awayId = (teamDataList.Count - 1 - matchId + roundId) % (teamDataList.Count - 1);
                // For match 0 the formula gives an away index equal to the home index, so the
                // fixed last team takes that slot instead.
                if (matchId == 0) {
                    awayId = (teamDataList.Count - 1);
                }
                CompetitionMatchData matchData = new CompetitionMatchData(teamDataList[homeId].teamData, teamDataList[awayId].teamData);
                matchDataList.Add(matchData);
            }
            roundDataList.Add(new CompetitionRoundData(matchDataList));
        }
        return roundDataList;
    }

    #endregion

    #region END

    /// <summary>
    /// Only runs the AI simulation, which plays on until a match needing a user is current or the
    /// league ends.
    /// </summary>
    public void CheckForEnd() {
        SimulateAIMatches();
    }

    /// <summary>
    /// Scores are random from 0 up to and including each side's competitionMaxScore, hence the + 1
    /// on Random.Range's exclusive int bound. The current round and match are re-derived after each
    /// result, so AI matches in the next round are simulated too.
    /// </summary>
    public void SimulateAIMatches() {
        if (CurrentRoundData.HasEnded == false && CurrentRoundData.CurrentMatchData.IsAIMatch) {
            int homeNumGoals = Random.Range(0, CurrentRoundData.CurrentMatchData.homeTeamData.teamConfig.competitionMaxScore + 1);
            int awayNumGoals = Random.Range(0, CurrentRoundData.CurrentMatchData.awayTeamData.teamConfig.competitionMaxScore + 1);
            EndCurrentMatch(homeNumGoals, awayNumGoals);
            CheckForEnd();
            SimulateAIMatches();
        }
    }

    /// <summary>
    /// Turns true after the final match, because CurrentRoundIndex falls back to the last round
    /// once every round is finished.
    /// </summary>
    public bool HasEnded {
        get {
            return IsCurrentRoundLast && CurrentRoundData.HasEnded;
        }
    }

    #endregion

    public int NumPlayers {
        get {
            return teamDataList.Count(t => t.teamData.IsUser);
        }
    }

    /// <summary>
    /// Sorts teamDataList in place with LeagueTeamData.CompareTo, so the stored team order becomes
    /// table order and index 0 has the most points, with goal difference breaking ties. Before the
    /// end it logs an error and returns null.
    /// </summary>
    public CompetitionTeamData Winner {
        get {
            if (HasEnded) {
                teamDataList.Sort();
                return teamDataList[0].teamData;
            }
            Debug.LogError("LEAGUE HASN'T ENDED BUT YOU ARE TRYING TO RETRIEVE THE WINNER");
            return null;
        }
    }

    /// <summary>
    /// Returns the first round with an unplayed match. When every round is finished it returns the
    /// last index instead of one past the end.
    /// </summary>
    public int CurrentRoundIndex {
        get {
            for (int i = 0; i < competitionData.roundDataList.Count; i++) {
                CompetitionRoundData roundData = competitionData.roundDataList[i];
                if (roundData.HasEnded == false) {
                    return i;
                }
            }
            return competitionData.roundDataList.Count - 1;
        }
    }

    /// <summary>
    /// Compares against numRounds stored in CompetitionData, which the generating constructor sets
    /// to the length of the round list.
    /// </summary>
    public bool IsCurrentRoundLast {
        get {
            return CurrentRoundIndex == competitionData.numRounds - 1;
        }
    }

    public CompetitionRoundData CurrentRoundData {
        get {
            return competitionData.roundDataList[CurrentRoundIndex];
        }
    }

    /// <summary>
    /// The round number shown is one-based: index 2 reads as round 3 after the localised word.
    /// </summary>
    public string CurrentRoundName {
        get {
            return LocalisationManager.Retrieve("round").ToUpper() + " " + (CurrentRoundIndex + 1);
        }
    }

    /// <summary>
    /// Order matters: the result must be recorded while the cursor still points at the match,
    /// before EndMatch advances it.
    /// </summary>
    public void EndCurrentMatch(int homeNumGoals, int awayNumGoals) {
        UpdateCurrentMatchData(homeNumGoals, awayNumGoals);
        CurrentRoundData.EndMatch();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that is not in the league.
    /// </summary>
    public LeagueTeamData RetrieveTeamData(string teamId) {
        return teamDataDictionary[teamId];
    }

    /// <summary>
    /// Example: a 2-1 home win adds 2 goals for and 1 against to the home team and the reverse to
    /// the away team. It also gives home a win and 3 points and away a loss. A 1-1 draw gives each
    /// side a draw and 1 point.
    /// </summary>
    public void UpdateCurrentMatchData(int homeNumGoals, int awayNumGoals) {
        CurrentRoundData.CurrentMatchData.homeTeamNumGoals = homeNumGoals;
        CurrentRoundData.CurrentMatchData.awayTeamNumGoals = awayNumGoals;

        LeagueTeamData homeTeamData = RetrieveTeamData(CurrentRoundData.CurrentMatchData.homeTeamData.teamConfig.id);
        LeagueTeamData awayTeamData = RetrieveTeamData(CurrentRoundData.CurrentMatchData.awayTeamData.teamConfig.id);

        homeTeamData.goalsFor += homeNumGoals;
        homeTeamData.goalsAgainst += awayNumGoals;
        awayTeamData.goalsFor += awayNumGoals;
        awayTeamData.goalsAgainst += homeNumGoals;
        if (homeNumGoals > awayNumGoals) {
            homeTeamData.wins++;
            awayTeamData.losses++;
            homeTeamData.points += 3;
        } else if (homeNumGoals < awayNumGoals) {
            homeTeamData.losses++;
            awayTeamData.wins++;
            awayTeamData.points += 3;
        } else {
            homeTeamData.draws++;
            awayTeamData.draws++;
            homeTeamData.points++;
            awayTeamData.points++;
        }
    }
}
