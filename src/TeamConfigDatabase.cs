/*
 * Loads static team and team-roster tables from tab-separated text assets in Resources and serves
 * them through static lookups. Each table is built lazily on first retrieval: the first line names
 * the columns, TSVToDatabase turns those names into column indices, and every later non-blank line
 * becomes one record read through RetrieveDatabaseValue. TeamConfigDatabase indexes teams by id
 * and by game mode. It builds a team's player list either from the user's save data or from
 * TeamPlayerDatabase plus PlayersStore, while TeamId and KitId hold fixed id lists that are
 * sampled at random.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TeamConfigDatabase
{
    public class ColumnId
    {
        public static string Id = "Id";
        public static string CaptainId = "CaptainId";
        public static string KitColor1 = "KitColor1";
        public static string KitColor2 = "KitColor2";
        public static string KitColor3 = "KitColor3";
        public static string AwayKitColor1 = "AwayKitColor1";
        public static string AwayKitColor2 = "AwayKitColor2";
        public static string AwayKitColor3 = "AwayKitColor3";
        public static string KitId = "KitId";
        public static string GameMode = "GameMode";
        public static string TournamentId = "TournamentId";
        public static string FormationId = "FormationId";
        public static string ArcadeTeamLevel = "ArcadeTeamLevel";
        public static string CompetitionMaxScore = "CompetitionMaxScore";
    }

    /// <summary>
    /// Maps a column name from the header row to its index in each row's value array.
    /// </summary>
    private static Dictionary<string, int> teamDataColumnIdDictionary;
    private static Dictionary<string, TeamConfig> teamConfigDictionary;
    /// <summary>
    /// Every row is appended under its game mode, so a duplicated id appears in the mode list once
    /// per row, even though the id dictionary keeps only the first.
    /// </summary>
    private static Dictionary<string, List<TeamConfig>> teamConfigByGameModeDictionary;

    public static void CreateDatabase()
    {
        // Returns early once built, so the file is parsed at most once per run; both dictionaries
        // are created together.
        if (teamConfigDictionary != null)
        {
            return;
        }

        teamConfigDictionary = new Dictionary<string, TeamConfig>();
        teamConfigByGameModeDictionary = new Dictionary<string, List<TeamConfig>>();

        TextAsset textAsset = Resources.Load("Data/Database/TeamData") as TextAsset;
        Stream fStream = new MemoryStream(textAsset.bytes);
        StreamReader sr = new StreamReader(fStream);
        string datafile = sr.ReadToEnd();
        sr.Close();

        // Lines are split on newline only, so a trailing carriage return ends up in the last
        // column and is removed by the Trim in RetrieveDatabaseValue.
        string[] lines = datafile.Split("\n"[0]);
        string[] valuesIdList = lines[0].Split("\t"[0]);

        teamDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(valuesIdList);

        for (int i = 1, lineCount = lines.Length; i < lineCount; i++)
        {
            string line = lines[i];
            string[] values = line.Split("\t"[0]);
            // Skips blank lines, such as the empty string after a final newline, and any row whose
            // first column is blank.
            if (values[0].Trim() == string.Empty)
            {
                continue;
            }

            TeamConfig teamConfig = new TeamConfig();
            teamConfig.id = RetrieveDatabaseValue(ColumnId.Id, values);
            teamConfig.name = teamConfig.RetrieveName();
            teamConfig.captainId = RetrieveDatabaseValue(ColumnId.CaptainId, values);
            // Level starts at 0 for every team; only the cap comes from GameConfig.
            teamConfig.level = 0;
            teamConfig.maxLevel = GameConfig.MaxLevel;
            teamConfig.gameMode = RetrieveDatabaseValue(ColumnId.GameMode, values);
            teamConfig.tournamentId = RetrieveDatabaseValue(ColumnId.TournamentId, values);
            teamConfig.formationId = RetrieveDatabaseValue(ColumnId.FormationId, values);
            teamConfig.kitColor1 = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.KitColor1, values));
            teamConfig.kitColor2 = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.KitColor2, values));
            teamConfig.kitColor3 = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.KitColor3, values));
            teamConfig.awayKitColor1 = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.AwayKitColor1, values));
            teamConfig.awayKitColor2 = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.AwayKitColor2, values));
            teamConfig.awayKitColor3 = ColorPalette.hexToColor(RetrieveDatabaseValue(ColumnId.AwayKitColor3, values));
            teamConfig.kitId = RetrieveDatabaseValue(ColumnId.KitId, values);
            // int.Parse throws FormatException on a blank or non-numeric cell, ending the load at
            // that row.
            teamConfig.arcadeTeamLevel = int.Parse(RetrieveDatabaseValue(ColumnId.ArcadeTeamLevel, values));
            teamConfig.competitionMaxScore = int.Parse(RetrieveDatabaseValue(ColumnId.CompetitionMaxScore, values));

            // On a duplicate id, the first row wins in the id lookup.
            if (!teamConfigDictionary.ContainsKey(teamConfig.id))
                teamConfigDictionary.Add(teamConfig.id, teamConfig);

            if (!teamConfigByGameModeDictionary.ContainsKey(teamConfig.gameMode))
                teamConfigByGameModeDictionary.Add(teamConfig.gameMode, new List<TeamConfig>());

            teamConfigByGameModeDictionary[teamConfig.gameMode].Add(teamConfig);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if the header lacks the column, and IndexOutOfRangeException if
    /// the row has fewer cells than that index.
    /// </summary>
    private static string RetrieveDatabaseValue(string valueId, string[] values)
    {
        return values[teamDataColumnIdDictionary[valueId]].Trim();
    }

    /// <summary>
    /// Builds the table on first use; an unknown id logs an error and returns null rather than
    /// throwing.
    /// </summary>
    public static TeamConfig RetrieveTeamConfig(string teamId)
    {
        if (teamConfigDictionary == null)
        {
            CreateDatabase();
        }

        if (teamConfigDictionary.ContainsKey(teamId))
            return teamConfigDictionary[teamId];

        Debug.LogError("Couldn't find team config with Id: " + teamId);
        return null;
    }

    /// <summary>
    /// User teams take their squad from saved user data for the given tournament; every other team
    /// uses the static roster, where tournamentId plays no part.
    /// </summary>
    public static List<PlayerConfig> RetrieveTeamPlayerList(TeamConfig teamConfig, string tournamentId)
    {
        if (teamConfig.isUserTeam)
        {
            return UserDataStore.RetrieveUserPlayerDataListByTournamentId(teamConfig.userTeamSaveId, tournamentId);
        }

        return RetrieveTeamPlayerDataList(teamConfig.id);
    }

    /// <summary>
    /// Returns the cached list itself, so adding to or removing from it changes the table for all
    /// later callers; returns null for an unknown mode.
    /// </summary>
    public static List<TeamConfig> RetrieveTeamDataListByGameMode(string gameMode)
    {
        if (teamConfigByGameModeDictionary == null)
        {
            CreateDatabase();
        }

        if (teamConfigByGameModeDictionary.ContainsKey(gameMode))
        {
            return teamConfigByGameModeDictionary[gameMode];
        }

        Debug.LogError("Couldn't find team list for game mode: " + gameMode);
        return null;
    }

    /// <summary>
    /// Samples without replacement: the id list is copied and each pick is removed from the copy,
    /// so the ids are distinct and the static list is untouched. Random.Range with int bounds
    /// excludes the upper bound, and numTeams must not exceed the list size of 8. For example,
    /// numTeams 3 picks from 8, then 7, then 6 remaining ids.
    /// </summary>
    public static List<string> RetrieveRandomTeamIdList(int numTeams, string gameModeId)
    {
        List<string> teamIdList;
        // Any mode other than SevenASide falls back to the eleven-a-side list.
        if (gameModeId == GameMode.SevenASide)
        {
            teamIdList = new List<string>(TeamId.sevenASideTeamList);
        } else
        {
            teamIdList = new List<string>(TeamId.elevenASideTeamList);
        }
        
        List<string> randomTeamIdList = new List<string>();

        for (int i = 0; i < numTeams; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, teamIdList.Count);
            randomTeamIdList.Add(teamIdList[randomIndex]);
            teamIdList.RemoveAt(randomIndex);
        }

        return randomTeamIdList;
    }

    /// <summary>
    /// Combines roster rows with player configs: each row's formation slot and captain flag are
    /// written into the player's condition before it is attached to the config.
    /// </summary>
    private static List<PlayerConfig> RetrieveTeamPlayerDataList(string teamId)
    {
        List<TeamPlayerData> teamPlayerDataList = TeamPlayerDatabase.RetrieveTeamPlayerDataList(teamId);

        List<PlayerConfig> playerConfigList = new List<PlayerConfig>();
        for (int i = 0; i < teamPlayerDataList.Count; i++)
        {
            TeamPlayerData teamPlayerData = teamPlayerDataList[i];

            PlayerConfig playerConfig = PlayersStore.RetrievePlayerConfig(teamPlayerData.playerId);
            PlayerCondition playerCondition = PlayersStore.RetrievePlayerCondition(playerConfig);

            playerCondition.formationIndex = teamPlayerData.formationIndex;
            playerCondition.isCaptain = teamPlayerData.isCaptain;
            playerConfig.playerCondition = playerCondition;
            playerConfigList.Add(playerConfig);
        }

        return playerConfigList;
    }
}

public class TeamId
{
    public static string Adachi = "Adachi";
    public static string Itabashi = "Itabashi";
    public static string Meguro = "Meguro";
    public static string Suginami = "Suginami";
    public static string Toshima = "Toshima";
    public static string Minato = "Minato";
    public static string Nakano = "Nakano";
    public static string Sumida = "Sumida";

    public static string Japan = "Japan";
    public static string Korea = "Korea";
    public static string France = "France";
    public static string Germany = "Germany";
    public static string Argentina = "Argentina";
    public static string Italy = "Italy";
    public static string Spain = "Spain";
    public static string Brazil = "Brazil";

    /// <summary>
    /// Static initialisers run in textual order, so these lists see the id strings above; moving
    /// them earlier would fill them with nulls.
    /// </summary>
    public static readonly List<string> sevenASideTeamList = new List<string>()
    {
        Adachi, Itabashi, Meguro, Suginami, Toshima, Minato, Nakano, Sumida
    };

    public static readonly List<string> elevenASideTeamList = new List<string>()
    {
        Japan, Korea, France, Germany, Argentina, Italy, Spain, Brazil
    };
}

public class KitId
{
    public static string Kit01 = "Kit01";
    public static string Kit02 = "Kit02";
    public static string Kit03 = "Kit03";
    public static string Kit04 = "Kit04";
    public static string Kit05 = "Kit05";

    public static List<string> KitIdList = new List<string>()
    {
        Kit01,
        Kit02,
        Kit03,
        Kit04,
        Kit05
    };

    /// <summary>
    /// Random.Range(0, 5) yields 0 to 4, so each of the five kits can be returned.
    /// </summary>
    public static string RetrieveRandomId()
    {
        int randIndex = UnityEngine.Random.Range(0, KitIdList.Count);
        return KitIdList[randIndex];
    }
}

public class TeamPlayerData
{
    public string playerId;
    public int formationIndex;
    public bool isCaptain;
}

public class TeamPlayerDatabase
{
    public class ColumnId
    {
        public static string TeamId = "TeamId";
        public static string PlayerId = "PlayerId";
        public static string FormationIndex = "FormationIndex";
        public static string IsCaptain = "IsCaptain";
    }

    private static Dictionary<string, int> teamPlayerDataColumnIdDictionary;
    /// <summary>
    /// Holds roster rows grouped by team id, in file order.
    /// </summary>
    private static Dictionary<string, List<TeamPlayerData>> teamPlayerDataDictionary;

    public static void CreateDatabase()
    {
        if (teamPlayerDataDictionary != null)
        {
            return;
        }

        teamPlayerDataDictionary = new Dictionary<string, List<TeamPlayerData>>();

        TextAsset textAsset = Resources.Load("Data/Database/TeamPlayerData") as TextAsset;
        Stream fStream = new MemoryStream(textAsset.bytes);
        StreamReader sr = new StreamReader(fStream);
        string datafile = sr.ReadToEnd();
        sr.Close();

        string[] lines = datafile.Split("\n"[0]);
        string[] valuesIdList = lines[0].Split("\t"[0]);

        teamPlayerDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(valuesIdList);

        for (int i = 1, lineCount = lines.Length; i < lineCount; i++)
        {
            string line = lines[i];
            string[] values = line.Split("\t"[0]);
            if (values[0].Trim() == string.Empty)
            {
                continue;
            }

            TeamPlayerData teamPlayerData = new TeamPlayerData();
            string teamId = RetrieveDatabaseValue(ColumnId.TeamId, values);
            teamPlayerData.playerId = RetrieveDatabaseValue(ColumnId.PlayerId, values);
            teamPlayerData.formationIndex = int.Parse(RetrieveDatabaseValue(ColumnId.FormationIndex, values));
            // bool.Parse accepts true or false in any letter case and throws on anything else,
            // such as 1.
            teamPlayerData.isCaptain = bool.Parse(RetrieveDatabaseValue(ColumnId.IsCaptain, values));

            if (!teamPlayerDataDictionary.ContainsKey(teamId))
                teamPlayerDataDictionary.Add(teamId, new List<TeamPlayerData>());

            teamPlayerDataDictionary[teamId].Add(teamPlayerData);
        }
    }

    private static string RetrieveDatabaseValue(string valueId, string[] values)
    {
        return values[teamPlayerDataColumnIdDictionary[valueId]].Trim();
    }

    /// <summary>
    /// Unlike the team lookup, an unknown team id throws KeyNotFoundException here instead of
    /// returning null.
    /// </summary>
    public static List<TeamPlayerData> RetrieveTeamPlayerDataList(string teamId)
    {
        if (teamPlayerDataDictionary == null)
        {
            CreateDatabase();
        }

        return teamPlayerDataDictionary[teamId];
    }
}
