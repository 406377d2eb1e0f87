// Stand-in for the A* Pathfinding Project's path smoothing (AstarProcess.PostProcessSplines): Catmull-Rom splines.
using UnityEngine;

namespace AstarProcess
{
	public static class PostProcessSplines
	{
		// A Catmull-Rom spline through the points, each span cut into 'subdivisions' pieces; it passes through every
		// point (the ends are repeated as their own outer control points).
		public static Vector3[] CatmullRom(Vector3[] points, int subdivisions)
		{
			if (points == null || points.Length < 2 || subdivisions < 1) return points == null ? null : (Vector3[])points.Clone();
			int n = points.Length;
			var result = new Vector3[(n - 1) * subdivisions + 1];
			int k = 0;
			for (int i = 0; i < n - 1; i++)
			{
				Vector3 p0 = points[i == 0 ? 0 : i - 1], p1 = points[i], p2 = points[i + 1], p3 = points[i + 2 < n ? i + 2 : n - 1];
				for (int j = 0; j < subdivisions; j++)
				{
					float t = (float)j / subdivisions, t2 = t * t, t3 = t2 * t;
					result[k++] = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
				}
			}
			result[k] = points[n - 1];
			return result;
		}
	}
}
