/*
 * Extension methods that return a new vector with one component replaced (Set), offset (Add) or
 * scaled (MultX), plus conversions between the XZ ground plane and 2D. Vectors are structs, so the
 * receiver is left unchanged and the result must be assigned.
 */
using UnityEngine;

public static class CustomVector
{
    public static Vector2 SetY(this Vector2 vector, float y)
    {
        return new Vector2(vector.x, y);
    }

    public static Vector2 AddY(this Vector2 vector, float y)
    {
        return new Vector2(vector.x, vector.y + y);
    }

    public static Vector3 SetX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    public static Vector3 SetY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    public static Vector3 AddX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x + x, vector.y, vector.z);
    }

    public static Vector3 AddY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y + y, vector.z);
    }

    public static Vector3 AddZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, vector.z + z);
    }

    public static Vector3 MultX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x * x, vector.y, vector.z);
    }

    /// <summary>
    /// Drops y and keeps x and z; for example, (1, 2, 3) becomes (1, 3).
    /// </summary>
    public static Vector2 XZ(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.z);
    }

    /// <summary>
    /// The inverse of XZ with height fixed at 0; for example, (1, 3) becomes (1, 0, 3), so a round
    /// trip loses the original y.
    /// </summary>
    public static Vector3 X0Y(this Vector2 vector)
    {
        return new Vector3(vector.x, 0f, vector.y);
    }
}
