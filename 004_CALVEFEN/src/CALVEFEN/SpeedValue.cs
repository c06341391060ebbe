using System;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// Moves a value from a start to a target at a fixed speed per second, handing each step to
	/// an action (for example, turning a body by an angle).
	/// </summary>
	public class SpeedValue
	{
		private float m_value;
		private float m_target;
		private float m_speed;
		private Func<float, float, bool> m_action;

		public SpeedValue(float angle, float speed, Func<float, float, bool> action)
			: this(0f, angle, speed, action)
		{
		}

		public SpeedValue(float start, float angle, float speed, Func<float, float, bool> action)
		{
			m_value = start;
			m_target = angle;
			m_speed = speed;
			m_action = action;
		}

		/// <summary>
		/// Takes one step and calls the action with the new value and the step. True while the
		/// target is not reached and the action wants to go on.
		/// </summary>
		public bool Tick(float deltaTime)
		{
			if (m_value == m_target)
			{
				return false;
			}
			float value = Mathf.MoveTowards(m_value, m_target, m_speed * deltaTime);
			float delta = value - m_value;
			m_value = value;
			if (!m_action(m_value, delta))
			{
				return false;
			}
			return m_value != m_target;
		}
	}
}
