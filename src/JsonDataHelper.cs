/*
 * Generic helpers that map a JsonArray to a typed list and back through a converter the caller
 * supplies, plus one that parses JSON text holding a single string.
 */
using System;
using System.Collections.Generic;
using System.Json;

public static class JsonDataHelper {

    public static List<T> JsonArrayToDataList<T>(JsonArray jsonArray, Func<JsonObject, T> parseJsonToData) {
        List<T> dataList = new List<T>();
        foreach (JsonValue jsonValue in jsonArray) {
            // Elements that are not objects reach the parser as null.
            dataList.Add(parseJsonToData(jsonValue as JsonObject));
        }
        return dataList;
    }

    public static JsonArray DataListToJsonArray<T>(List<T> dataList, Func<T, JsonObject> parseDataToJson) {
        JsonArray jsonArray = new JsonArray();
        foreach (T data in dataList) {
            jsonArray.Add(parseDataToJson(data));
        }
        return jsonArray;
    }

    public static string JsonValueToString(string json) {
        return (string)JsonValue.Parse(json);
    }
}
