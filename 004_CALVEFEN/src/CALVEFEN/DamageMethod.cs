using System;
using UnityEngine;

namespace CALVEFEN
{
	/// <summary>
	/// How a hit on one body part (a bone with a collider) counts: its damage factor, its wound
	/// effect, whether it is the head, and the hurt animations it may play.
	/// </summary>
	[Serializable]
	public class DamageMethod
	{
		public Transform m_part;
		public float m_damageFactor = 1f;
		public ParticleSystem m_effect;
		public bool m_isHead;
		/// <summary>
		/// The chance (0 to 1) that a hit here plays one of m_hurtAnim.
		/// </summary>
		public float m_HurtAnimChoice = 1f;
		public string[] m_hurtAnim = new string[0];

		public float Evaluate(float attackPower)
		{
			return attackPower * m_damageFactor;
		}
	}
}
