using UnityEngine;
using System.Collections.Generic;

public class MathUtil {

	/// <summary>
	/// Vector2.Angle is unsigned (0 to 180). A counter-clockwise turn from v1 to v2 comes out
	/// negative: (1,0) to (0,1) gives -90.
	/// </summary>
	public static float signedAngle (Vector2 v1, Vector2 v2) {
		float ang = Vector2.Angle (v1, v2);

		if( Vector3.Cross (v1, v2).z > 0f ) {
			ang = -ang;
		}

		return ang;
	}



	/// <summary>
	/// Intersects the infinite lines through each pair of points, not the segments. Lines
	/// (0,0)-(2,2) and (0,2)-(2,0) give (1,1).
	/// </summary>
	public static Vector2 lineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2) {
		// Get A,B,C of first line - points : ps1 to pe1
		float A1 = pe1.y-ps1.y;
		float B1 = ps1.x-pe1.x;
		float C1 = A1*ps1.x+B1*ps1.y;

		// Get A,B,C of second line - points : ps2 to pe2
		float A2 = pe2.y-ps2.y;
		float B2 = ps2.x-pe2.x;
		float C2 = A2*ps2.x+B2*ps2.y;

		// Get delta and check if the lines are parallel
		float delta = A1*B2 - A2*B1;
		// Only an exactly zero delta throws, which covers both parallel and coincident lines.
		if(delta == 0) {
			throw new System.Exception("Lines are parallel");
		}

		// now return the Vector2 intersection point
		float x = (B2*C1 - B1*C2)/delta;
		float y = (A1*C2 - A2*C1)/delta;
		return new Vector2(x,y);
	}

    /// <summary>
    /// x is the value and y its weight: [(2,1),(4,3)] gives 14/4 = 3.5. An empty list or weights
    /// summing to zero gives NaN or infinity, not an exception.
    /// </summary>
    public static float WeightedAverage(List<Vector2> valueList) {
       
        float value = 0f;
        float normalizeWeight = 0f;
        foreach (Vector2 valueAndWeight in valueList) {
            value += valueAndWeight.x * valueAndWeight.y;
            normalizeWeight += valueAndWeight.y;
        }

        return value / normalizeWeight;


    }


}
