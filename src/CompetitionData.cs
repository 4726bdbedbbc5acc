/*
 * Holds a competition's settings and round list and converts them to and from System.Json objects.
 * Parsing reads the name, mode, round count, round list, duration and extra-time keys and passes
 * each round to CompetitionRoundData's parser through JsonDataHelper. Serialising writes the same
 * keys back, so a round trip keeps all six values.
 */
using System.Collections.Generic;
using System.Json;

public class CompetitionData
{
    public string name { get; private set; }
    public string gameMode { get; private set; }
    public int duration { get; set; }
    public bool useExtraTime { get; set; }
    public readonly int numRounds;
    public List<CompetitionRoundData> roundDataList { get; private set; }


    public CompetitionData(string name, string gameMode, int numRounds, List<CompetitionRoundData> roundDataList)
    {
        this.name = name;
        this.gameMode = gameMode;
        this.numRounds = numRounds;
        this.roundDataList = roundDataList;
    }

    public void AddRoundData(CompetitionRoundData roundData)
    {
        this.roundDataList.Add(roundData);
    }

    /// <summary>
    /// Parses the text as JSON and hands it to the object overload; if the root is not an object,
    /// the as-cast passes null on.
    /// </summary>
    public static CompetitionData ParseJsonToCompetitionData(string json)
    {
        JsonObject competitionDataJsonObject = JsonValue.Parse(json) as JsonObject;
        return ParseJsonToCompetitionData(competitionDataJsonObject);
    }

    public static CompetitionData ParseJsonToCompetitionData(JsonObject jsonObject)
    {
        // The round list value is written back to text and parsed again so that it can be cast to
        // a JsonArray.
        JsonArray roundDataJsonArray = JsonValue.Parse(jsonObject[CompetitionDataJsonParam.RoundList].ToString()) as JsonArray;
        List<CompetitionRoundData> roundDataList = JsonDataHelper.JsonArrayToDataList(roundDataJsonArray, CompetitionRoundData.ParseJsonToRoundData);
        string name = JsonDataHelper.JsonValueToString(jsonObject[CompetitionDataJsonParam.Name].ToString());
        string gameMode = JsonDataHelper.JsonValueToString(jsonObject[CompetitionDataJsonParam.GameMode].ToString());
        int numRounds = int.Parse(jsonObject[CompetitionDataJsonParam.MaxNumRounds].ToString());
        CompetitionData competitionData = new CompetitionData(name, gameMode, numRounds, roundDataList);
        // Extra time is stored as an integer flag: 1 means true and any other integer means false.
        int useExtraTime = int.Parse(jsonObject[CompetitionDataJsonParam.ExtraTime].ToString());

        competitionData.duration = int.Parse(jsonObject[CompetitionDataJsonParam.Duration].ToString());
        competitionData.useExtraTime = useExtraTime == 1 ? true : false;
        return competitionData;
    }

    /// <summary>
    /// Builds a new JsonObject with the same keys the parser reads, serialising the rounds one by
    /// one and writing extra time as 1 or 0.
    /// </summary>
    public static JsonObject ParseCompetitionDataToJson(CompetitionData competitionData)
    {
        JsonObject jsonObject = new JsonObject();
        JsonArray roundDataJsonArray = JsonDataHelper.DataListToJsonArray(competitionData.roundDataList, CompetitionRoundData.ParseCompetitionRoundDataToJson);

        jsonObject.Add(CompetitionDataJsonParam.Name, competitionData.name);
        jsonObject.Add(CompetitionDataJsonParam.GameMode, competitionData.gameMode);
        jsonObject.Add(CompetitionDataJsonParam.MaxNumRounds, competitionData.numRounds);
        jsonObject.Add(CompetitionDataJsonParam.RoundList, roundDataJsonArray);
        jsonObject.Add(CompetitionDataJsonParam.Duration, competitionData.duration);
        jsonObject.Add(CompetitionDataJsonParam.ExtraTime, competitionData.useExtraTime ? 1 : 0);
        return jsonObject;
    }
}
