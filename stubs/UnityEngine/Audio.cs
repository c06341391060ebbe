// Stands in for the Unity engine: AudioSource and AudioClip; nothing is heard, a source counts as playing for its clip's length in real time.
namespace UnityEngine
{
	/// <summary>A blank clip; Resources.Load gives one for audio. Its length may be set, and is 0 by default.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float m_Start;
		bool m_Playing;
		float m_OneShotEnd;

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;

		/// <summary>True from Play until the clip's length has passed or Stop, and while a one-shot sounds.</summary>
		public bool isPlaying
		{
			get
			{
				float now = Time.realtimeSinceStartup;
				bool main = m_Playing && clip != null && now < m_Start + clip.length;
				return main || now < m_OneShotEnd;
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			m_Playing = true;
			m_Start = Time.realtimeSinceStartup + delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
			{
				m_OneShotEnd = System.Math.Max(m_OneShotEnd, Time.realtimeSinceStartup + clip.length);
			}
		}

		public void Stop()
		{
			m_Playing = false;
			m_OneShotEnd = 0f;
		}
	}
}
