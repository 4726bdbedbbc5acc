/*
 * Wraps a competition team entry for a tournament and converts it to and from a JSON object that
 * holds only the team id and user id. Reading rebuilds the team config from TeamConfigDatabase by
 * that id.
 */
using System.Json;

public class TournamentTeamData {

    public TournamentTeamData(CompetitionTeamData teamData) {
        this.teamData = teamData;
    }

    public TournamentTeamData(TeamConfig teamConfig, string userId) {
        teamData = new CompetitionTeamData(teamConfig, userId);
    }

    public CompetitionTeamData teamData;

    #region JSON

    public static TournamentTeamData ParseJsonToTournamentTeamData(JsonObject jsonObject) {
        // The JsonObject indexer throws for a missing key. ToString gives the value's JSON text,
        // so a string comes with its quotes; that text then goes through
        // JsonDataHelper.JsonValueToString.
        string teamId = JsonDataHelper.JsonValueToString(jsonObject[TournamentTeamDataJsonParam.TeamId].ToString());
        string userId = JsonDataHelper.JsonValueToString(jsonObject[TournamentTeamDataJsonParam.UserId].ToString());
        return new TournamentTeamData(TeamConfigDatabase.RetrieveTeamConfig(teamId), userId);
    }

    public static JsonObject ParseTournamentTeamDataToJson(TournamentTeamData tournamentTeamData) {
        JsonObject json = new JsonObject();
        // Only the config id and user id are written; no other teamData fields survive a save and
        // load.
        json.Add(TournamentTeamDataJsonParam.TeamId, tournamentTeamData.teamData.teamConfig.id);
        json.Add(TournamentTeamDataJsonParam.UserId, tournamentTeamData.teamData.userId);
        return json;
    }

    #endregion
}

public class TournamentTeamDataJsonParam {
    public static string TeamId = "TeamId";
    public static string UserId = "UserId";
}
