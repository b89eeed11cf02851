/*
 * Finds the closest point on a line or a segment by projecting onto the direction from lineStart
 * to lineEnd, so the two points must differ.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public class Line3d
	{
		/// <summary>
		/// Try not to use it! Realization of this method is terrible!
		/// </summary>
		public static Vector3 closestPointInLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
		{
			Vector3 lineNormal = lineEnd-lineStart;
			float mod = Vector3.Dot(point-lineStart, lineNormal) / lineNormal.sqrMagnitude;
			return lineStart+lineNormal*mod;
		}
		
		/// <summary>
		/// Try not to use it! Realization of this method is terrible!
		/// </summary>
		public static Vector3 closestPointInSegment(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
		{
			Vector3 lineNormal = lineEnd-lineStart;
			// With start (0,0,0), end (2,0,0) and point (3,1,0), mod is 1.5; the line gives
			// (3,0,0), and the clamp here gives (2,0,0).
			float mod = Mathf.Clamp01(Vector3.Dot(point-lineStart, lineNormal) / lineNormal.sqrMagnitude);
			return lineStart+lineNormal*mod;
		}
	}
}
