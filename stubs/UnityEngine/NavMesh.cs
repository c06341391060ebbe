// Stands in for the Unity engine (4/5, UnityEngine namespace): NavMesh, NavMeshAgent moving straight to its destination, NavMeshObstacle.
namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	/// <summary>The whole world counts as walkable.</summary>
	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	/// <summary>Each frame moves its transform straight toward the destination at its speed, turning toward the way it goes at its angular speed.</summary>
	public class NavMeshAgent : MonoBehaviour
	{
		float m_Speed = 3.5f;
		float m_AngularSpeed = 120f;
		float m_Acceleration = 8f;
		float m_Radius = 0.5f;
		float m_Height = 2f;
		int m_WalkableMask = -1;
		bool m_HasPath;
		bool m_Stopped;
		Vector3 m_Destination;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
		public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int walkableMask { get { return m_WalkableMask; } set { m_WalkableMask = value; } }
		public bool updateRotation { get; set; } = true;
		public Vector3 velocity { get; set; }

		/// <summary>Paths are straight lines, worked out at once: never pending, stale or partial.</summary>
		public bool pathPending => false;
		public bool isPathStale => false;
		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

		public Vector3 destination
		{
			get { return m_HasPath ? m_Destination : transform.position; }
			set
			{
				m_Destination = value;
				m_HasPath = true;
			}
		}

		public void Stop(bool stopUpdates)
		{
			m_Stopped = true;
			velocity = Vector3.zero;
		}

		public void Resume()
		{
			m_Stopped = false;
		}

		void Update()
		{
			if (!m_HasPath || m_Stopped)
			{
				return;
			}
			Vector3 to = m_Destination - transform.position;
			float dist = to.magnitude;
			float step = m_Speed * Time.deltaTime;
			if (dist <= step)
			{
				transform.position = m_Destination;
				velocity = Vector3.zero;
				return;
			}
			Vector3 dir = to / dist;
			transform.position += dir * step;
			velocity = dir * m_Speed;
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * Time.deltaTime);
			}
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public bool carving { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}
}
