using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// This frame's touch, read from Input by Update once a frame.
	/// </summary>
	public class TouchInputData
	{
		/// <summary>
		/// The first finger's screen position; zero while nothing touches.
		/// </summary>
		public Vector2 Position;
		/// <summary>
		/// The first finger's move since the last frame, times the factor.
		/// </summary>
		public Vector2 Offset;
		/// <summary>
		/// The change of the two fingers' distance since the last frame (a pinch), times the
		/// factor; zero with fewer than two fingers.
		/// </summary>
		public float Scale;
		/// <summary>
		/// 0 while nothing touches; each new press gets the next number, kept until release.
		/// </summary>
		public int Sequence;

		private int m_lastSequence;
		private float m_lastDistance;

		/// <summary>
		/// Reads Input.touches; factor scales Offset and Scale (the pan and zoom speed), not
		/// Position.
		/// </summary>
		public void Update(float factor)
		{
			Touch[] touches = UnityEngine.Input.touches;
			if (touches.Length == 0)
			{
				Position = Vector2.zero;
				Offset = Vector2.zero;
				Scale = 0f;
				Sequence = 0;
				m_lastDistance = 0f;
				return;
			}
			Vector2 position = touches[0].position;
			if (Sequence == 0)
			{
				Sequence = ++m_lastSequence;
				Offset = Vector2.zero;
			}
			else
			{
				Offset = (position - Position) * factor;
			}
			Position = position;

			Scale = 0f;
			if (touches.Length >= 2)
			{
				float distance = Vector2.Distance(touches[0].position, touches[1].position);
				if (m_lastDistance > 0f)
				{
					Scale = (distance - m_lastDistance) * factor;
				}
				m_lastDistance = distance;
			}
			else
			{
				m_lastDistance = 0f;
			}
		}
	}
}
