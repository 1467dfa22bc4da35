// Stand-in for the Spline plug-in, which is not in the repository: MoveOnPath along straight
// segments between the points; the smoothness and the ease (Linear only) are not modelled.
using UnityEngine;

public enum EasingType
{
	Linear
}

public static class Spline
{
	/// <summary>
	/// Advances t, the distance along pts, by maxSpeed units a second and returns currentPosition
	/// moved toward the point at t by as much; past the end that point is the last one.
	/// </summary>
	public static Vector3 MoveOnPath(Vector3[] pts, Vector3 currentPosition, ref float t, float maxSpeed, float smoothnessFactor, EasingType ease)
	{
		float step = maxSpeed * Time.deltaTime;
		t += step;
		Vector3 target = pts[pts.Length - 1];
		float left = t;
		for (int i = 1; i < pts.Length; i++)
		{
			float length = Vector3.Distance(pts[i - 1], pts[i]);
			if (left <= length)
			{
				target = Vector3.MoveTowards(pts[i - 1], pts[i], left);
				break;
			}
			left -= length;
		}
		return Vector3.MoveTowards(currentPosition, target, step);
	}
}
