/*
 * A grid coordinate that works as a value key. Arithmetic, equality, hashing and ordering all use
 * x and y together.
 */
using UnityEngine;

[System.Serializable]
public struct SquareIndex {
    public int x;
    public int y;

    public SquareIndex(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public static SquareIndex zero {
        get { return new SquareIndex(0, 0); }
    }

    public int Distance {
        // Diagonal steps count as one: (3,-5) gives 5.
        get { return Mathf.Max(Mathf.Abs(x), Mathf.Abs(y)); }
    }

    public SquareIndex Normalized {
        // Unit step toward the square, e.g. (3,-5) gives (1,-1); zero stays zero on each axis.
        get { return new SquareIndex(System.Math.Sign(x), System.Math.Sign(y)); }
    }

    public Vector2 V2 {
        get { return new Vector2(x, y); }
    }

    public float magnitude {
        // Straight-line length, unlike Distance: (3,4) gives 5 here but 4 there.
        get { return V2.magnitude; }
    }

    public SquareIndex AddX(int dx) {
        return new SquareIndex(x + dx, y);
    }

    public static SquareIndex operator +(SquareIndex a, SquareIndex b) {
        return new SquareIndex(a.x + b.x, a.y + b.y);
    }

    public static SquareIndex operator -(SquareIndex a, SquareIndex b) {
        return new SquareIndex(a.x - b.x, a.y - b.y);
    }

    public static SquareIndex operator *(SquareIndex a, int k) {
        return new SquareIndex(a.x * k, a.y * k);
    }

    public static bool operator ==(SquareIndex a, SquareIndex b) {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(SquareIndex a, SquareIndex b) {
        return !(a == b);
    }

    public override bool Equals(object obj) {
        // Matches ==, so dictionaries and sets keyed by squares agree with operator equality.
        return obj is SquareIndex && this == (SquareIndex)obj;
    }

    public override int GetHashCode() {
        // Multiplication binds before ^, so this is (x*397) XOR y.
        return x * 397 ^ y;
    }

    public override string ToString() {
        // A negative y prints with a doubled dash, e.g. (3,-5) gives "3--5".
        return x + "-" + y;
    }
}
