/*
 * Describes a plane by a position and three axes rotated from the world forward, up and right, and
 * supports ray intersection and conversion into plane coordinates.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public struct Plane3d
	{
		/// <summary>
		/// Положение плоскости.
		/// </summary>
		public Vector3 position;

		/// <summary>
		/// Нормаль плоскости.
		/// </summary>
		public Vector3 normal;

		/// <summary>
		/// Вектор, направленный вверх в плоскости.
		/// </summary>
		public Vector3 upAxis;

		/// <summary>
		/// Вектор, направленный вправо в плоскости.
		/// </summary>
		public Vector3 rightAxis;

		public Plane3d(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			normal = rotation * Vector3.forward;
			upAxis = rotation * Vector3.up;
			rightAxis = rotation * Vector3.right;
		}

		/// <summary>
		/// Найти точку на полоскости луча.
		/// </summary>
		public Vector3 rayCast(Ray ray)
		{
			// Gives the ray parameter at the plane. A ray parallel to the plane makes the divisor
			// zero, and a negative parameter gives a point behind the ray origin.
			float hitPar = -Vector3.Dot(ray.origin - position, normal) / Vector3.Dot(ray.direction, normal);
			return ray.origin + ray.direction * hitPar;
		}

		/// <summary>
		///  Найти позицию в пространстве плоскости.
		/// </summary>
		public Vector3 globalToLocal(Vector3 globalPosition)
		{
			Vector3 workVector = globalPosition - position;
			// x and y run along rightAxis and upAxis, and z is the signed distance along the
			// normal.
			return new Vector3(Vector3.Dot(workVector, rightAxis), Vector3.Dot(workVector, upAxis), Vector3.Dot(workVector, normal));
		}
	}
}
