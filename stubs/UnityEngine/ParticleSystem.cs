// Stands in for the Unity engine: ParticleSystem, which keeps whether it plays and emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float m_Duration = 5f;
		bool m_Playing;

		public float duration => m_Duration;
		public bool isPlaying => m_Playing;

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}
}
