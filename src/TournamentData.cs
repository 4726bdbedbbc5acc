/*
 * Knockout tournament state on top of CompetitionData. It pairs teams into the first round, adds
 * each next round from the winners once a round ends, simulates AI-only matches with random
 * scores, and converts to and from JSON. The current round is the first unfinished one, or the
 * last stored round if all have ended, and most properties derive from it. CheckForEnd and
 * SimulateAIMatches call each other, so one CheckForEnd call plays forward until a match needs a
 * player or the tournament ends.
 */
using System.Collections.Generic;
using System.Json;
using UnityEngine;

public class TournamentData {

    /// <summary>
    /// Indexed by round index; with three names, any index of 3 or more throws in
    /// RetrieveRoundName.
    /// </summary>
    private static readonly string[] RoundNameIdList = { "quarterFinal", "semiFinal", "final" };

    public TournamentData(string tournamentDataId, string tournamentName, string gameMode, List<TournamentTeamData> teamDataList) {
        this.tournamentDataId = tournamentDataId;
        List<CompetitionRoundData> roundDataList = new List<CompetitionRoundData>();
        // Only the first round is built here; later rounds come from CheckForEnd.
        roundDataList.Add(CalculateFixtures(teamDataList.ConvertAll(teamData => teamData.teamData)));
        competitionData = new CompetitionData(tournamentName, gameMode, GameConfig.TournamentModeNumRounds, roundDataList);
        this.teamDataList = teamDataList;
    }

    /// <summary>
    /// Used by the parser, which sets tournamentDataId afterwards.
    /// </summary>
    public TournamentData(CompetitionData competitionData, List<TournamentTeamData> teamDataList) {
        this.competitionData = competitionData;
        this.teamDataList = teamDataList;
    }

    #region GET - SET

    public string tournamentDataId {
        get;
        private set;
    }

    public CompetitionData competitionData {
        get;
        private set;
    }

    public List<TournamentTeamData> teamDataList {
        get;
        private set;
    }

    #endregion

    #region TOURNAMENT DATA

    public static TournamentData ParseJsonToTournamentData(string json) {
        JsonObject jsonObject = JsonValue.Parse(json) as JsonObject;
        string id = JsonDataHelper.JsonValueToString(jsonObject[TournamentDataJsonParam.TournamentDataId].ToString());
        JsonObject competitionDataJson = jsonObject[TournamentDataJsonParam.CompetitionData] as JsonObject;
        CompetitionData competitionData = CompetitionData.ParseJsonToCompetitionData(competitionDataJson);

        // The team list's JSON text is parsed again to get a JsonArray.
        JsonArray jsonArray = JsonValue.Parse(jsonObject[TournamentDataJsonParam.TeamList].ToString()) as JsonArray;
        List<TournamentTeamData> teamDataList = JsonDataHelper.JsonArrayToDataList(jsonArray, TournamentTeamData.ParseJsonToTournamentTeamData);

        TournamentData tournamentData = new TournamentData(competitionData, teamDataList);
        tournamentData.tournamentDataId = id;
        return tournamentData;
    }

    public static string ParseTournamentDataToJson(TournamentData tournamentData) {
        JsonObject json = new JsonObject();
        JsonObject competitionDataJson = CompetitionData.ParseCompetitionDataToJson(tournamentData.competitionData);
        JsonArray teamDataListJson = JsonDataHelper.DataListToJsonArray(tournamentData.teamDataList, TournamentTeamData.ParseTournamentTeamDataToJson);
        // Keys match those read in ParseJsonToTournamentData, so saved data round-trips.
        json.Add(TournamentDataJsonParam.TournamentDataId, tournamentData.tournamentDataId);
        json.Add(TournamentDataJsonParam.CompetitionData, competitionDataJson);
        json.Add(TournamentDataJsonParam.TeamList, teamDataListJson);
        return json.ToString();
    }

    #endregion

    #region FIXTURES SCHEDULING - Knockout tournament

    public CompetitionRoundData CalculateFixtures(List<CompetitionTeamData> teamDataList) {
        List<CompetitionMatchData> matchDataList = new List<CompetitionMatchData>();
        // Pairs neighbours: 8 teams give (0,1), (2,3), (4,5), (6,7). With an odd count the last
        // team gets no match; e.g. 5 teams give 2 matches.
        for (int matchId = 0; matchId < teamDataList.Count / 2; matchId++) {
            matchDataList.Add(new CompetitionMatchData(teamDataList[matchId * 2], teamDataList[matchId * 2 + 1]));
        }
        return new CompetitionRoundData(matchDataList);
    }

    public CompetitionTeamData RetrieveMatchWinner(CompetitionMatchData matchData) {
        // A tie goes to the away team; e.g. 2-2 returns the away side.
        return matchData.homeTeamNumGoals > matchData.awayTeamNumGoals ? matchData.homeTeamData : matchData.awayTeamData;
    }

    #endregion

    #region END

    public void CheckForEnd() {
        // Winners stay in match order, so the winners of matches 0 and 1 meet in the next round.
        if (CurrentRoundData.HasEnded && !IsCurrentRoundLast) {
            competitionData.AddRoundData(CalculateFixtures(CurrentRoundData.matchDataList.ConvertAll(RetrieveMatchWinner)));
        }
        SimulateAIMatches();
    }

    public void SimulateAIMatches() {
        if (CurrentRoundData.HasEnded == false && CurrentRoundData.CurrentMatchData.IsAIMatch) {
            // The int Random.Range excludes its max, so goals run from 0 to competitionMaxScore;
            // e.g. a max of 3 gives 0 to 3.
            int homeNumGoals = Random.Range(0, CurrentRoundData.CurrentMatchData.homeTeamData.teamConfig.competitionMaxScore + 1);
            int awayNumGoals = Random.Range(0, CurrentRoundData.CurrentMatchData.awayTeamData.teamConfig.competitionMaxScore + 1);
            // Breaks a draw by adding a goal to a random side, so simulated matches always have a
            // winner.
            if (homeNumGoals == awayNumGoals) {
                if (Random.Range(0, 2) == 0) homeNumGoals++; else awayNumGoals++;
            }
            EndCurrentMatch(homeNumGoals, awayNumGoals);
            // May add the next round and simulate within it. The next line checks again in case
            // matches remain.
            CheckForEnd();
            SimulateAIMatches();
        }
    }

    public bool HasEnded {
        get {
            // True only once the round at index numRounds - 1 exists and has finished.
            return IsCurrentRoundLast && CurrentRoundData.HasEnded;
        }
    }

    #endregion

    public CompetitionTeamData Winner {
        get {
            if (HasEnded) {
                // Reads the final round's current match as the deciding one.
                return RetrieveMatchWinner(CurrentRoundData.CurrentMatchData);
            }
            Debug.LogError("TOURNAMENT HASN'T ENDED BUT YOU ARE TRYING TO RETRIEVE THE WINNER");
            return null;
        }
    }

    public int CurrentRoundIndex {
        get {
            for (int i = 0; i < competitionData.roundDataList.Count; i++) {
                if (competitionData.roundDataList[i].HasEnded == false) {
                    return i;
                }
            }
            // When every stored round has ended, the last one counts as current; an empty list
            // gives -1, and CurrentRoundData then throws.
            return competitionData.roundDataList.Count - 1;
        }
    }

    public bool IsCurrentRoundLast {
        get {
            // Compares with the planned numRounds, not with the rounds stored so far; e.g. with
            // numRounds 3, index 2 is last.
            return CurrentRoundIndex == competitionData.numRounds - 1;
        }
    }

    public CompetitionRoundData CurrentRoundData {
        get {
            return competitionData.roundDataList[CurrentRoundIndex];
        }
    }

    public string CurrentRoundName {
        get {
            return RetrieveRoundName(CurrentRoundIndex);
        }
    }

    public string RetrieveRoundName(int roundIndex) {
        return LocalisationManager.Retrieve(RoundNameIdList[roundIndex]).ToUpper();
    }

    public void EndCurrentMatch(int homeNumGoals, int awayNumGoals) {
        // Writes the score onto the current match before the round's EndMatch moves it on.
        CurrentRoundData.CurrentMatchData.homeTeamNumGoals = homeNumGoals;
        CurrentRoundData.CurrentMatchData.awayTeamNumGoals = awayNumGoals;
        CurrentRoundData.EndMatch();
    }
}
