/*
 * Decides by the even-odd rule whether a point is inside a polygon, counting the edges that a
 * horizontal ray to the left of the point crosses.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public class Polygon
	{
		public static bool isBelong(Vector2[] polyPoints, Vector2 point)
		{
			int polyCorners = polyPoints.Length;
			int i, j = polyCorners-1;
			bool oddNodes = false;

			for (i = 0; i < polyCorners; i++) {
				// The half-open y range counts a shared vertex once and skips horizontal edges, so
				// the division below never divides by zero.
				if ((polyPoints[i].y <= point.y && point.y < polyPoints[j].y) || (polyPoints[j].y <= point.y && point.y < polyPoints[i].y))
				{
					if (point.x > (polyPoints[j].x-polyPoints[i].x)*(point.y-polyPoints[i].y) / (polyPoints[j].y-polyPoints[i].y) + polyPoints[i].x)
					{
						oddNodes = !oddNodes;
					}
				}
				j=i;
			}

			return oddNodes; 
		}
	}
}
