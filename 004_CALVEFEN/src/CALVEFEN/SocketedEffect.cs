using System;
using System.Collections.Generic;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// A particle effect played at a socket (a muzzle, a bone): each Play puts a copy of m_effect
	/// under m_socket, so it follows the socket, and removes it when its time is up.
	/// </summary>
	[Serializable]
	public class SocketedEffect
	{
		public ParticleSystem m_effect;
		public Transform m_socket;

		private List<ParticleSystem> m_instances = new List<ParticleSystem>();

		public void Play()
		{
			Play(-1);
		}

		/// <summary>
		/// lifeTime is how many seconds the copy stays; a negative value keeps it for the
		/// effect's own duration. Nothing plays without an effect or a socket.
		/// </summary>
		public void Play(int lifeTime)
		{
			if (m_effect == null || m_socket == null)
			{
				return;
			}
			m_instances.RemoveAll(p => p == null);
			ParticleSystem instance = (ParticleSystem)UnityEngine.Object.Instantiate(m_effect, m_socket.position, m_socket.rotation);
			instance.transform.parent = m_socket;
			instance.Play();
			UnityEngine.Object.Destroy(instance.gameObject, lifeTime < 0 ? m_effect.duration : lifeTime);
			m_instances.Add(instance);
		}

		/// <summary>
		/// Stops and removes every copy still playing.
		/// </summary>
		public void Stop()
		{
			foreach (ParticleSystem instance in m_instances)
			{
				if (instance != null)
				{
					instance.Stop();
					UnityEngine.Object.Destroy(instance.gameObject);
				}
			}
			m_instances.Clear();
		}
	}
}
