using System.Collections.Generic;

/// <summary>
/// Orders squares by x first, and by y only when the x values are equal.
/// </summary>
public class SquareIndexComparer : IComparer<SquareIndex>
{
    public int Compare(SquareIndex a, SquareIndex b)
    {
        return a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y);
    }
}
