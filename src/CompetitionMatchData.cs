/*
 * Holds one competition fixture between two teams, its score and whether it has been played, and
 * converts it to and from a System.Json object. ParseCompetitionMatchDataToJson writes the team
 * ids, user ids, goals and played flag under the keys in CompetitionMatchDataJsonParam.
 * ParseJsonToCompetitionMatchData reads the same keys back and rebuilds each side's
 * CompetitionTeamData from TeamConfigDatabase by team id.
 */
using System.Collections.Generic;
using System.Json;

public class CompetitionMatchData
{
    public CompetitionTeamData homeTeamData;
    public CompetitionTeamData awayTeamData;
    public int homeTeamNumGoals;
    public int awayTeamNumGoals;
    public bool played;

    /// <summary>
    /// Goals stay at 0 and played stays false until they are set through the public fields, as the
    /// JSON parser does.
    /// </summary>
    public CompetitionMatchData(CompetitionTeamData homeTeamData, CompetitionTeamData awayTeamData)
    {
        this.homeTeamData = homeTeamData;
        this.awayTeamData = awayTeamData;
    }

    public int HomeTeamNumGoals
    {
        get
        {
            return homeTeamNumGoals;
        }
    }

    public int AwayTeamNumGoals
    {
        get
        {
            return awayTeamNumGoals;
        }
    }

    /// <summary>
    /// True only when neither side is a user team: a user home side against an AI away side gives
    /// false.
    /// </summary>
    public bool IsAIMatch
    {
        get
        {
            return !(homeTeamData.IsUser || awayTeamData.IsUser);
        }
    }

    public static CompetitionMatchData ParseJsonToCompetitionMatchData(JsonObject jsonObject)
    {
        // Every key must be present, since the JsonObject indexer is used directly; the raw JSON
        // text of each value is handed to JsonDataHelper.JsonValueToString.
        string teamAId = JsonDataHelper.JsonValueToString(jsonObject[CompetitionMatchDataJsonParam.HomeTeamId].ToString());
        string teamBId = JsonDataHelper.JsonValueToString(jsonObject[CompetitionMatchDataJsonParam.AwayTeamId].ToString());
        string homeTeamUserId = JsonDataHelper.JsonValueToString(jsonObject[CompetitionMatchDataJsonParam.HomeTeamUserId].ToString());       
        string awayTeamUserId = JsonDataHelper.JsonValueToString(jsonObject[CompetitionMatchDataJsonParam.AwayTeamUserId].ToString());

        // Team ids are resolved against the static team table, so an id missing from it leaves a
        // null TeamConfig inside the team data.
        TeamConfig homeTeamConfig = TeamConfigDatabase.RetrieveTeamConfig(teamAId);
        TeamConfig awayTeamConfig = TeamConfigDatabase.RetrieveTeamConfig(teamBId);
        CompetitionTeamData homeTeamData = new CompetitionTeamData(homeTeamConfig, homeTeamUserId);
        CompetitionTeamData awayTeamData = new CompetitionTeamData(awayTeamConfig, awayTeamUserId);
        CompetitionMatchData matchData = new CompetitionMatchData(homeTeamData, awayTeamData);

        // ToString of a JSON number or boolean gives its literal text, such as 3 or true, which
        // int.Parse and bool.Parse accept.
        matchData.homeTeamNumGoals = int.Parse(jsonObject[CompetitionMatchDataJsonParam.HomeTeamNumGoals].ToString());
        matchData.awayTeamNumGoals = int.Parse(jsonObject[CompetitionMatchDataJsonParam.AwayTeamNumGoals].ToString());
        matchData.played = bool.Parse(jsonObject[CompetitionMatchDataJsonParam.Played].ToString());
        return matchData;
    }

    public static JsonObject ParseCompetitionMatchDataToJson(CompetitionMatchData matchData)
    {
        // The keys match those read by ParseJsonToCompetitionMatchData, so a match survives a
        // round trip; ints and bools convert implicitly to JsonValue.
        JsonObject jsonObject = new JsonObject(new KeyValuePair<string, JsonValue>[] { });

        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.HomeTeamId, matchData.homeTeamData.teamConfig.id));
        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.AwayTeamId, matchData.awayTeamData.teamConfig.id));
        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.HomeTeamUserId, matchData.homeTeamData.userId));
        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.AwayTeamUserId, matchData.awayTeamData.userId));
        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.HomeTeamNumGoals, matchData.homeTeamNumGoals));
        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.AwayTeamNumGoals, matchData.awayTeamNumGoals));
        jsonObject.Add(new KeyValuePair<string, JsonValue>(CompetitionMatchDataJsonParam.Played, matchData.played));

        return jsonObject;
    }
}

public class CompetitionMatchDataJsonParam
{
    public static string HomeTeamId = "HomeTeamId";
    public static string AwayTeamId = "AwayTeamId";
    public static string HomeTeamUserId = "HomeTeamUserId";
    public static string AwayTeamUserId = "AwayTeamUserId";
    public static string HomeTeamNumGoals = "HomeTeamNumGoals";
    public static string AwayTeamNumGoals = "AwayTeamNumGoals";
    public static string Played = "Played";
}
