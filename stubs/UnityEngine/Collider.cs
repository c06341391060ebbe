// Stands in for the Unity engine: colliders as spheres or boxes around their transforms (a trigger one raising OnTriggerEnter), CharacterController, Rigidbody (state only).
using System;

namespace UnityEngine
{
	/// <summary>A plain Collider is a unit box; the subclasses give their own sphere or box.</summary>
	public class Collider : Component
	{
		bool m_Enabled = true;
		bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		internal virtual bool IsSphere => false;
		internal virtual Vector3 LocalCenter => Vector3.zero;
		/// <summary>Box size, or the sphere's diameter on every axis.</summary>
		internal virtual Vector3 LocalSize => Vector3.one;

		Vector3 AxisScale()
		{
			Vector3 o = transform.TransformPoint(Vector3.zero);
			return new Vector3((transform.TransformPoint(Vector3.right) - o).magnitude, (transform.TransformPoint(Vector3.up) - o).magnitude, (transform.TransformPoint(Vector3.forward) - o).magnitude);
		}

		float WorldRadius()
		{
			Vector3 s = AxisScale();
			return LocalSize.x * 0.5f * Math.Max(s.x, Math.Max(s.y, s.z));
		}

		public Bounds bounds
		{
			get
			{
				if (IsSphere)
				{
					float r = WorldRadius();
					return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(r, r, r) * 2f);
				}
				Vector3 e = LocalSize * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(LocalCenter), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					b.Encapsulate(transform.TransformPoint(LocalCenter + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				}
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		internal bool Overlaps(Vector3 position, float radius)
		{
			if (IsSphere)
			{
				return Vector3.Distance(transform.TransformPoint(LocalCenter), position) <= WorldRadius() + radius;
			}
			Vector3 closest = Vector3.Max(LocalCenter - LocalSize * 0.5f, Vector3.Min(LocalCenter + LocalSize * 0.5f, transform.InverseTransformPoint(position)));
			return Vector3.Distance(transform.TransformPoint(closest), position) <= radius;
		}

		/// <summary>Sweeps a sphere of the given radius (0 = a ray) along the unit direction; a cast starting inside hits at 0 only when it has a radius.</summary>
		internal bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
		{
			// When the sweep starts already overlapping the collider, both branches below report a
			// hit at distance 0. Unity's sphere casts do not detect colliders they overlap at the
			// start.
			hit = default(RaycastHit);
			float t;
			if (IsSphere)
			{
				Vector3 c = transform.TransformPoint(LocalCenter);
				float r = WorldRadius();
				Vector3 oc = origin - c;
				float b = Vector3.Dot(oc, dir);
				float disc = b * b - (oc.sqrMagnitude - (r + radius) * (r + radius));
				if (disc < 0f)
				{
					return false;
				}
				float sq = (float)Math.Sqrt(disc);
				t = -b - sq;
				if (t < 0f && (radius <= 0f || -b + sq < 0f))
				{
					return false;
				}
				t = Math.Max(t, 0f);
				Vector3 n = (origin + dir * t - c).normalized;
				hit.point = c + n * r;
				hit.normal = n;
			}
			else
			{
				Vector3 s = AxisScale();
				Vector3 lo = transform.InverseTransformPoint(origin);
				Vector3 ld = transform.InverseTransformPoint(origin + dir) - lo;
				Vector3 half = LocalSize * 0.5f;
				Vector3 inflated = half + new Vector3(radius / s.x, radius / s.y, radius / s.z);
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = 0;
				for (int i = 0; i < 3; i++)
				{
					float rel = lo[i] - LocalCenter[i];
					if (Math.Abs(ld[i]) < 1e-8f)
					{
						if (Math.Abs(rel) > inflated[i])
						{
							return false;
						}
						continue;
					}
					float t1 = (-inflated[i] - rel) / ld[i], t2 = (inflated[i] - rel) / ld[i];
					if (t1 > t2)
					{
						float tmp = t1; t1 = t2; t2 = tmp;
					}
					if (t1 > tmin)
					{
						tmin = t1;
						axis = i;
					}
					tmax = Math.Min(tmax, t2);
				}
				if (tmin > tmax || tmax < 0f || (tmin < 0f && radius <= 0f))
				{
					return false;
				}
				t = Math.Max(tmin, 0f);
				Vector3 lp = Vector3.Max(LocalCenter - half, Vector3.Min(LocalCenter + half, lo + ld * t));
				Vector3 ln = Vector3.zero;
				ln[axis] = ld[axis] > 0f ? -1f : 1f;
				hit.point = transform.TransformPoint(lp);
				hit.normal = transform.TransformDirection(ln).normalized;
			}
			if (t > maxDistance)
			{
				return false;
			}
			hit.distance = t;
			hit.m_Collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Center;
		Vector3 m_Size = Vector3.one;

		internal override Vector3 LocalCenter => m_Center;
		internal override Vector3 LocalSize => m_Size;
	}

	public class SphereCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;

		internal override bool IsSphere => true;
		internal override Vector3 LocalCenter => m_Center;
		internal override Vector3 LocalSize => new Vector3(m_Radius, m_Radius, m_Radius) * 2f;
	}

	/// <summary>Taken as the box around the capsule; m_Direction 0/1/2 = X/Y/Z.</summary>
	public class CapsuleCollider : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;
		float m_Height = 2f;
		int m_Direction = 1;

		internal override Vector3 LocalCenter => m_Center;
		internal override Vector3 LocalSize => CapsuleBox(m_Radius, m_Height, m_Direction);

		internal static Vector3 CapsuleBox(float radius, float height, int direction)
		{
			Vector3 s = new Vector3(radius, radius, radius) * 2f;
			s[direction] = Math.Max(height, radius * 2f);
			return s;
		}
	}

	/// <summary>An upright capsule, taken as its box.</summary>
	public class CharacterController : Collider
	{
		Vector3 m_Center;
		float m_Radius = 0.5f;
		float m_Height = 2f;

		internal override Vector3 LocalCenter => m_Center;
		internal override Vector3 LocalSize => CapsuleCollider.CapsuleBox(m_Radius, m_Height, 1);

		/// <summary>The speed of the last Move; the game never moves a controller, so it stays zero.</summary>
		public Vector3 velocity { get; private set; }
	}

	public enum ForceMode
	{
		Impulse = 1,
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		float m_Mass = 1f;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// The velocity changes at once here, whereas Unity applies the force during the next
			// physics step. Impulse divides by the mass and VelocityChange ignores it, as in
			// Unity.
			velocity += mode == ForceMode.Impulse ? force / m_Mass : force;
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}
	}
}
