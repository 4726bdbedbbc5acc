/*
 * Loads the user side's default squad rows from a tab-separated text asset and splits them by
 * tournament into two static lists. The header row names the columns, and each later non-blank row
 * becomes a UserPlayerData. Rows for the national cup go to one list, while every other tournament
 * id goes to the world cup list; retrieval builds the lists on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UserPlayerData
{
    public string playerId;
    public int formationIndex;
    public string tournamentId;
}

public class UserPlayerDatabase
{
    public class ColumnId
    {
        public static string PlayerId = "PlayerId";
        public static string FormationIndex = "FormationIndex";
        public static string TournamentId = "TournamentId";
    }

    private static Dictionary<string, int> userPlayerDataColumnIdDictionary;
    private static List<UserPlayerData> nationalCupUserPlayerDataList;
    private static List<UserPlayerData> worldCupUserPlayerDataList;

    /// <summary>
    /// Returns early once built, so the asset is parsed at most once; both lists are assigned
    /// together below.
    /// </summary>
    public static void CreateDatabase()
    {
        if (nationalCupUserPlayerDataList != null)
        {
            return;
        }

        if (worldCupUserPlayerDataList != null)
        {
            return;
        }

        nationalCupUserPlayerDataList = new List<UserPlayerData>();
        worldCupUserPlayerDataList = new List<UserPlayerData>();

        TextAsset textAsset = Resources.Load("Data/Database/UserPlayerData") as TextAsset;
        Stream fStream = new MemoryStream(textAsset.bytes);
        StreamReader sr = new StreamReader(fStream);
        string datafile = sr.ReadToEnd();
        sr.Close();

        string[] lines = datafile.Split("\n"[0]);
        string[] valuesIdList = lines[0].Split("\t"[0]);

        userPlayerDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(valuesIdList);

        for (int i = 1, lineCount = lines.Length; i < lineCount; i++)
        {
            string line = lines[i];
            string[] values = line.Split("\t"[0]);
            // Blank lines, including the one after a final newline, are skipped; trailing carriage
            // returns are trimmed from each value read.
            if (values[0].Trim() == string.Empty)
            {
                continue;
            }

            string tournamentId = RetrieveDatabaseValue(ColumnId.TournamentId, values);

            UserPlayerData userPlayerData = new UserPlayerData();
            userPlayerData.playerId = RetrieveDatabaseValue(ColumnId.PlayerId, values);
            userPlayerData.formationIndex = int.Parse(RetrieveDatabaseValue(ColumnId.FormationIndex, values));
            userPlayerData.tournamentId = tournamentId;

            // Any tournament id other than NationalCup, including an unexpected one, lands in the
            // world cup list.
            if (tournamentId == TournamentId.NationalCup)
            {
                nationalCupUserPlayerDataList.Add(userPlayerData);
            } else
            {
                worldCupUserPlayerDataList.Add(userPlayerData);
            }
        }
    }

    private static string RetrieveDatabaseValue(string valueId, string[] values)
    {
        return values[userPlayerDataColumnIdDictionary[valueId]].Trim();
    }

    /// <summary>
    /// Returns the stored list itself rather than a copy, and any id other than NationalCup gets
    /// the world cup list.
    /// </summary>
    public static List<UserPlayerData> RetrieveUserPlayerDataListByTournament(string tournamentId)
    {
        if (nationalCupUserPlayerDataList == null)
        {
            CreateDatabase();
        }

        if (tournamentId == TournamentId.NationalCup)
        {
            return nationalCupUserPlayerDataList;
        }

        return worldCupUserPlayerDataList;
    }
}
