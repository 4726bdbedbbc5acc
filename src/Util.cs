/*
 * Puts a 2D point on the ground plane, with its y becoming z.
 */
using UnityEngine;

public static class Util {
    public static Vector3 v2ToV3(Vector2 v) {
        return new Vector3(v.x, 0f, v.y);
    }
}
