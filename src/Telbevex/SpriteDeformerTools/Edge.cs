/*
 * Stores a segment between two SpritePoint objects and finds the nearest point on it, while
 * EdgeDivider pairs a position with an Edge.
 */
using System;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
	public class EdgeDivider
	{
		public Edge edge;
		public Vector2 position;
		
		public EdgeDivider(){}
		
		public EdgeDivider(Vector2 position, Edge edge)
		{
			this.position = position;
			this.edge = edge;
		}
	}
	
	[Serializable]
	public class Edge
	{
		public SpritePoint point1;
		public SpritePoint point2;
		
		public Edge(SpritePoint p1, SpritePoint p2)
		{
			point1 = p1;
			point2 = p2;
		}
		
		public Vector2 GetClosest(Vector2 point)
		{
			Vector2 difference = point2.spritePosition-point1.spritePosition;
				
			float mod = difference.x*difference.x+difference.y*difference.y;
				
			// The projection parameter is clamped to 0..1. From (0,0) to (2,0), the point (3,1)
			// gives 1.5, which is clamped to 1 and returns (2,0).
			float h = Mathf.Clamp01(((point.x-point1.spritePosition.x)*difference.x+(point.y-point1.spritePosition.y)*difference.y)/mod);
			
			return point1.spritePosition+h*difference;
		}
		
		public bool ContainsPoint(SpritePoint p)
		{
			return p==point1||p==point2;
		}
	}
}
