/*
 * Holds one team's row in a league table (points, wins, draws, losses and goals) alongside its
 * CompetitionTeamData, and orders rows for sorting. It converts a row to and from JSON by storing
 * only the team id and user id, then rebuilding the team from TeamConfigDatabase on load.
 */
using System.Json;

public class LeagueTeamData : System.IComparable<LeagueTeamData> {

    public LeagueTeamData(CompetitionTeamData teamData) {
        this.teamData = teamData;
    }

    public LeagueTeamData(TeamConfig teamConfig, string userId) {
        teamData = new CompetitionTeamData(teamConfig, userId);
    }

    public CompetitionTeamData teamData;

    public int points;

    public int wins;

    public int draws;

    public int losses;

    public int goalsFor;

    public int goalsAgainst;

    public int goalsDifference {
        get {
            return goalsFor - goalsAgainst;
        }
    }

    /// <summary>
    /// Orders by points descending, then goal difference descending, so sorting puts the leader
    /// first. With equal points, a row at +3 comes before one at +1 because 1.CompareTo(3) is
    /// negative. Equal points and equal difference return 0, leaving no further tie-break.
    /// </summary>
    public int CompareTo(LeagueTeamData other) {
        if (points == other.points) {
            return other.goalsDifference.CompareTo(goalsDifference);
        }
        return other.points.CompareTo(points);
    }

    #region JSON

    public static LeagueTeamData ParseJsonToLeagueTeamData(string json) {
        JsonObject jsonObject = JsonValue.Parse(json) as JsonObject;
        return ParseJsonToLeagueTeamData(jsonObject);
    }

    public static LeagueTeamData ParseJsonToLeagueTeamData(JsonObject jsonObject) {
        string teamId = JsonDataHelper.JsonValueToString(jsonObject[LeagueTeamDataJsonParam.TeamId].ToString());
        string userId = JsonDataHelper.JsonValueToString(jsonObject[LeagueTeamDataJsonParam.UserId].ToString());
        // Only ids are saved, so the team config comes from the database by id and a fresh
        // CompetitionTeamData is built for the stored user id.
        LeagueTeamData teamData = new LeagueTeamData(TeamConfigDatabase.RetrieveTeamConfig(teamId), userId);
        // int.Parse throws if a value's text is not an integer.
        teamData.points = int.Parse(jsonObject[LeagueTeamDataJsonParam.Points].ToString());
        teamData.wins = int.Parse(jsonObject[LeagueTeamDataJsonParam.Wins].ToString());
        teamData.draws = int.Parse(jsonObject[LeagueTeamDataJsonParam.Draws].ToString());
        teamData.losses = int.Parse(jsonObject[LeagueTeamDataJsonParam.Losses].ToString());
        teamData.goalsFor = int.Parse(jsonObject[LeagueTeamDataJsonParam.GoalsFor].ToString());
        teamData.goalsAgainst = int.Parse(jsonObject[LeagueTeamDataJsonParam.GoalsAgainst].ToString());
        return teamData;
    }

    public static JsonObject ParseLeagueTeamDataToJson(LeagueTeamData leagueTeamData) {
        JsonObject json = new JsonObject();
        json.Add(LeagueTeamDataJsonParam.TeamId, leagueTeamData.teamData.teamConfig.id);
        json.Add(LeagueTeamDataJsonParam.UserId, leagueTeamData.teamData.userId);
        json.Add(LeagueTeamDataJsonParam.Points, leagueTeamData.points);
        json.Add(LeagueTeamDataJsonParam.Wins, leagueTeamData.wins);
        json.Add(LeagueTeamDataJsonParam.Draws, leagueTeamData.draws);
        json.Add(LeagueTeamDataJsonParam.Losses, leagueTeamData.losses);
        json.Add(LeagueTeamDataJsonParam.GoalsFor, leagueTeamData.goalsFor);
        json.Add(LeagueTeamDataJsonParam.GoalsAgainst, leagueTeamData.goalsAgainst);
        return json;
    }

    #endregion
}
