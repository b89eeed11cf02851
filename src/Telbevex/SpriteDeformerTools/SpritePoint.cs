/*
 * Serializable class holding a single Vector2 field, spritePosition.
 */
using System;
using UnityEngine;

namespace Telbevex.SpriteDeformerTools
{
	[Serializable]
	public class SpritePoint
	{
		public Vector2 spritePosition;
	}
}
