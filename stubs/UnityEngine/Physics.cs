// Stands in for the Unity engine: physics queries over the scene's colliders (no simulation; OnTriggerEnter on entering a trigger), RaycastHit, LayerMask, Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider => m_Collider;
		public Transform transform => m_Collider != null ? m_Collider.transform : null;
	}

	/// <summary>Queries take every enabled collider on an active object, as a sphere or a box around its transform.</summary>
	public static class Physics
	{
		/// <summary>Every layer but "Ignore Raycast".</summary>
		const int DefaultRaycastLayers = ~(1 << 2);

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
				{
					yield return c;
				}
			}
		}

		// The trigger pairs that overlapped at the last step, and where each collider's bounds stood then.
		static HashSet<(Collider, Collider)> s_TriggerPairs = new HashSet<(Collider, Collider)>();
		static Dictionary<Collider, Vector3> s_Centers = new Dictionary<Collider, Vector3>();

		/// <summary>
		/// Once a frame: a collider that has moved into a trigger collider (or a trigger that has moved onto
		/// it) raises OnTriggerEnter on both objects, once, until they part; a pair that overlaps without
		/// either having moved, as objects made in place do, raises none.
		/// </summary>
		internal static void StepTriggers()
		{
			List<Collider> colliders = new List<Collider>(Colliders(~0));
			HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
			Dictionary<Collider, Vector3> centers = new Dictionary<Collider, Vector3>();
			colliders.ForEach(c => centers[c] = c.bounds.center);
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider trigger = colliders[i];
				for (int j = 0; j < colliders.Count && trigger.isTrigger; j++)
				{
					Collider other = colliders[j];
					// Two triggers make one pair.
					if ((other.isTrigger && j <= i) || other.gameObject == trigger.gameObject || !trigger.bounds.Intersects(other.bounds))
					{
						continue;
					}
					pairs.Add((trigger, other));
					if (!s_TriggerPairs.Contains((trigger, other)) && (Moved(trigger, centers) || Moved(other, centers)))
					{
						Scene.Send(trigger.gameObject, "OnTriggerEnter", other);
						Scene.Send(other.gameObject, "OnTriggerEnter", trigger);
					}
				}
			}
			s_TriggerPairs = pairs;
			s_Centers = centers;
		}

		static bool Moved(Collider c, Dictionary<Collider, Vector3> centers)
		{
			Vector3 last;
			return s_Centers.TryGetValue(c, out last) && last != centers[c];
		}

		internal static void Reset()
		{
			s_TriggerPairs.Clear();
			s_Centers.Clear();
		}

		static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit hit;
				if (c.Cast(origin, dir, radius, maxDistance, out hit))
				{
					hits.Add(hit);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = Cast(origin, 0f, direction, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, maxDistance, layerMask);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, radius, direction, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.Overlaps(position, radius))
				{
					result.Add(c);
				}
			}
			return result.ToArray();
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		/// <summary>Unity's built-in layers, and the game's "UIMask" on layer 31.</summary>
		public static int NameToLayer(string layerName)
		{
			if (layerName == "UIMask")
			{
				return 31;
			}
			return Array.IndexOf(s_Names, layerName);
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}
}
