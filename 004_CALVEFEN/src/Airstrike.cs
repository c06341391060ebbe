using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;

/// <summary>
/// Bombs dropped along the line the player swipes in the tactics view: after m_delay the bombs
/// fall one every m_bombInterval, evenly from the start to the end of the line.
/// </summary>
public class Airstrike : Weapon
{
	public int m_bombCount = 5;
	public float m_delay = 1f;
	public float m_bombInterval = 0.2f;
	public float m_damageRadius = 3f;
	public ParticleSystem m_explosionEffect;

	private Vector3 m_start;
	private Vector3 m_direction;
	private float m_timer;
	private int m_dropped;

	/// <summary>
	/// The line runs from start along direction, which is as long as the line.
	/// </summary>
	public void SetStartPoint(Vector3 start, Vector3 direction)
	{
		m_start = start;
		m_direction = direction;
		m_timer = m_delay;
		m_dropped = 0;
		transform.position = start;
	}

	public override void ModifyProperties(Dictionary<string, float> dic)
	{
		base.ModifyProperties(dic);
		ModifyProperty(dic, "damageRadius", ref m_damageRadius);
	}

	protected override void Update()
	{
		base.Update();
		m_timer -= Time.deltaTime;
		while (m_timer <= 0f && m_dropped < m_bombCount)
		{
			float along = m_bombCount > 1 ? (float)m_dropped / (m_bombCount - 1) : 0f;
			Vector3 point = m_start + m_direction * along;
			if (m_explosionEffect)
			{
				ParticleSystem effect = Level.Instance.EffectManager.Spawn(m_explosionEffect, point);
				if (effect != null)
				{
					effect.Play();
				}
			}
			Enemy.RangeDamage(this, point, m_damageRadius, Team);
			m_dropped++;
			m_timer += m_bombInterval;
		}
		if (m_dropped >= m_bombCount)
		{
			Destroy(gameObject);
		}
	}
}
