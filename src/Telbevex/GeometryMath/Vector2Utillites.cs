/*
 * Returns the clockwise angle from one vector to another, from 0 up to 360: (1,0) to (0,1) gives
 * 270.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public static class Vector2Utillites
	{
		/// <summary>
		/// Angles the between two vectors.
		/// </summary>
		public static float AngleFromTo(Vector2 from, Vector2 to)
		{
			float returnedAngle = Vector2.Angle(from, to);
			Vector3 angleByCross = Vector3.Cross(from, to);
			if(angleByCross.z > 0) returnedAngle = 360 - returnedAngle;
			return returnedAngle;
		}
	}
}
