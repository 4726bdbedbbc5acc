/*
 * Dictionary whose indexer returns null for an absent column and adds the column on assignment
 * instead of throwing.
 */
using System.Collections.Generic;

public class DataRow : Dictionary<string, object> 
{
    /// <summary>
    /// Because it is declared with new, this indexer applies only when the row is used through a
    /// DataRow reference.
    /// </summary>
    public new object this[string column]
    {
        get
        {
            if (base.ContainsKey(column))
            {
                return base[column];
            }
            else 
            {
                return null;
            }
        }
        set
        {
            if (base.ContainsKey(column))
            {
                base[column] = value;
            }
            else 
            {
                base.Add(column, value);
            }
        }
    }
}
