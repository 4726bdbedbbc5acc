/*
 * Holds one round of competition matches in play order, with a cursor on the match being played,
 * and converts the round to and from a JSON object. EndMatch marks the current match as played and
 * moves the cursor on. HasEnded checks the played flags rather than the cursor, because the cursor
 * stops at the last match.
 */
using System.Collections.Generic;
using System.Json;
using UnityEngine;

public class CompetitionRoundData {
    
    public CompetitionRoundData(List<CompetitionMatchData> matchDataList) {
        // A new round starts at its first match. The JSON parser overwrites this with the saved
        // index.
        currentMatchIndex = 0;
        this.matchDataList = matchDataList;
    }

    public int currentMatchIndex {
        get;
        private set;
    }

    public List<CompetitionMatchData> matchDataList {
        get;
        private set;
    }

    public void EndMatch() {
        CurrentMatchData.played = true;
        currentMatchIndex++;
        // Clamping keeps the cursor on the last match once every match is played, so
        // CurrentMatchData stays a valid index. With 3 matches the index goes 0, 1, 2, 2.
        currentMatchIndex = Mathf.Clamp(currentMatchIndex, 0, matchDataList.Count - 1);
    }

    public CompetitionMatchData CurrentMatchData {
        get {
            return matchDataList[currentMatchIndex];
        }
    }

    /// <summary>
    /// True only when every match has its played flag set. An empty round counts as ended.
    /// </summary>
    public bool HasEnded {
        get {
            for(int i = 0; i < matchDataList.Count; i++) {
                CompetitionMatchData matchData = matchDataList[i];
                if (matchData.played == false) {
                    return false;
                }
            }
            return true;
        }
    }

    #region JSON

    public static CompetitionRoundData ParseJsonToRoundData(JsonObject jsonObject) {
        // The match list is re-parsed from its JSON text into an array before each element is
        // turned into a CompetitionMatchData.
        JsonArray matchDataListJson = JsonValue.Parse(jsonObject[CompetitionRoundDataJsonParam.MatchList].ToString()) as JsonArray;
        List<CompetitionMatchData> matchDataList = JsonDataHelper.JsonArrayToDataList(matchDataListJson, CompetitionMatchData.ParseJsonToCompetitionMatchData);
        CompetitionRoundData roundData = new CompetitionRoundData(matchDataList);
        // Set after construction because the constructor always starts at zero. The private setter
        // is reachable here because this code is inside the class.
        roundData.currentMatchIndex = int.Parse(jsonObject[CompetitionRoundDataJsonParam.CurrentMatchIndex].ToString());
        return roundData;
    }

    public static JsonObject ParseCompetitionRoundDataToJson(CompetitionRoundData roundData) {
        JsonObject roundDataJson = new JsonObject();
        JsonArray matchDataListJson = JsonDataHelper.DataListToJsonArray(roundData.matchDataList, CompetitionMatchData.ParseCompetitionMatchDataToJson);
        roundDataJson.Add(CompetitionRoundDataJsonParam.CurrentMatchIndex, roundData.currentMatchIndex);
        roundDataJson.Add(CompetitionRoundDataJsonParam.MatchList, matchDataListJson);
        return roundDataJson;
    }

    #endregion
}

/// <summary>
/// JSON key names for a round's match cursor and its match list.
/// </summary>
public class CompetitionRoundDataJsonParam {
    public static string CurrentMatchIndex = "CurrentMatchIndex";
    public static string MatchList = "MatchList";
}
