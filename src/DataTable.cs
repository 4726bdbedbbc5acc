/*
 * Holds a small in-memory table of column names and rows. AddRow stores each value in a new
 * DataRow under the column name at the same position, so Columns must be filled before any row is
 * added.
 */
using System;
using System.Collections.Generic;

public class DataTable {
    public DataTable() {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    public List<string> Columns { get; set; }
    public List<DataRow> Rows { get; set; }

    public DataRow this[int row] { get { return Rows[row]; }}

    public void AddRow(Object[] values) {
        if(values.Length != Columns.Count) {
            throw new System.IndexOutOfRangeException("The number of values in the row must match the number of column");
        }

        var row = new DataRow();
        for(int i = 0; i < values.Length; i++) {
            row[Columns[i]] = values[i];
        }
        Rows.Add(row);
    }
}
