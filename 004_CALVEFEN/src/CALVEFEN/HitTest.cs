using System;
using System.Collections.Generic;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// Physics queries as the game uses them. The Test methods give the hits nearest first, or
	/// null when nothing is hit.
	/// </summary>
	public static class HitTest
	{
		public static RaycastHit[] Test(Ray ray, int layerMask)
		{
			return Test(ray.origin, ray.direction, float.PositiveInfinity, layerMask);
		}

		public static RaycastHit[] Test(Ray ray, float distance, int layerMask)
		{
			return Test(ray.origin, ray.direction, distance, layerMask);
		}

		public static RaycastHit[] Test(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit[] hits = Physics.RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits : null;
		}

		/// <summary>
		/// A sphere of radius swept along direction for distance; the hits nearest first, an empty
		/// array when nothing is hit.
		/// </summary>
		public static RaycastHit[] TestSphere(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask)
		{
			return Physics.SphereCastAll(origin, radius, direction, distance, layerMask);
		}

		/// <summary>
		/// A thin sweep (no radius) along direction for distance.
		/// </summary>
		public static RaycastHit[] TestSphere(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return TestSphere(origin, direction, 0f, distance, layerMask);
		}

		/// <summary>
		/// Whether any collider within radius passes the check.
		/// </summary>
		public static bool CheckSphere(Vector3 position, float radius, int layerMask, Func<Collider, bool> check)
		{
			foreach (Collider collider in Physics.OverlapSphere(position, radius, layerMask))
			{
				if (check(collider))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The colliders within radius, one per object (root transform), so an object made of
		/// several colliders counts once.
		/// </summary>
		public static IEnumerable<Collider> OverlapSphere_UniqueObject(Vector3 position, float radius, int layerMask)
		{
			HashSet<Transform> roots = new HashSet<Transform>();
			List<Collider> result = new List<Collider>();
			foreach (Collider collider in Physics.OverlapSphere(position, radius, layerMask))
			{
				if (roots.Add(collider.transform.root))
				{
					result.Add(collider);
				}
			}
			return result;
		}
	}
}
