/*
 * Evenly spaced points along a circular arc around a centre.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvatec.Custom {
    public static class Math {
        // Angles run clockwise from Vector2.left, as MathUtil.signedAngle measures them.
        public static List<Vector2> RetrievePointListInCircumference(Vector2 center, float radius, float startRadians, float totalRadians, int numPoints) {
            List<Vector2> pointList = new List<Vector2>();
            for (int i = 0; i < numPoints; i++) {
                // Dividing by numPoints minus one puts the first and last points on the arc's two
                // ends, and a single point sits at startRadians; three points over pi sit at
                // offsets 0, pi/2 and pi.
                float angle = startRadians + totalRadians * i / Mathf.Max(numPoints - 1, 1);
                pointList.Add(center + new Vector2(-Mathf.Cos(angle), Mathf.Sin(angle)) * radius);
            }
            return pointList;
        }
    }
}
