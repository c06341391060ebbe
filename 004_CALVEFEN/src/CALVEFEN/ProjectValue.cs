/*
 * Tracks a projectile under constant gravity from its launch origin and velocity. Each Tick adds
 * to the elapsed time and recomputes the offset in closed form, so Position stays at the origin
 * until the first Tick.
 */
using UnityEngine;

namespace CALVEFEN {
	public class ProjectValue {
		private Vector3 m_orgin;
		private Vector3 m_velocityVertical;
		private Vector3 m_velocityHorizontal;
		private float m_gravity;
		
		private float m_time;
		
		private Vector3 m_position;
		
		#region methods
		public ProjectValue (float gravity, Vector3 velocity, Vector3 orgin) {
			m_time = 0.0f;
			m_gravity = gravity;
			m_orgin = orgin;
			m_velocityHorizontal = new Vector3(velocity.x, 0.0f, velocity.z);
			m_velocityVertical = new Vector3(0.0f, velocity.y, 0.0f);
		}
		
		public void Tick(float deltaTime) {
			m_time += deltaTime;
			m_position = m_velocityHorizontal * m_time;
			// Gravity is a positive value that pulls downward. For example, vy 10, g 10 and t 1
			// give y = 10 - 5 = 5.
			m_position.y = m_velocityVertical.y * m_time - 0.5f * m_gravity * m_time * m_time;
		}
		
		public Vector3 Position {
			get {
				return m_position + m_orgin;
			}
		}
		
		#endregion
	}
}
