/*
 * Maps each trimmed header cell of a tab-separated table to its column index, so cells can be read
 * by name.
 */
using System.Collections.Generic;

public static class TSVToDatabase
{
    public static Dictionary<string, int> RetrieveDatabaseIdList(string[] headerCells)
    {
        var databaseIdList = new Dictionary<string, int>();
        for (int i = 0; i < headerCells.Length; i++)
        {
            // A repeated header keeps its last column; e.g. id, name, id gives id = 2.
            databaseIdList[headerCells[i].Trim()] = i;
        }

        return databaseIdList;
    }
}
