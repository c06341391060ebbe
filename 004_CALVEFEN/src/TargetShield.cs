using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shield a reborn target gets (Target.OnReborn): for m_duration seconds the level's targets are
/// Protected, so Target.TakeDamage refuses all damage; then the shield goes.
/// </summary>
public class TargetShield : ClickProp
{
	public float m_duration = 5f;

	private List<Target> m_targets = new List<Target>();
	private float m_timer;

	public override void Use()
	{
		foreach (IProtectTarget protectTarget in Level.Instance.ProtectTargets)
		{
			Target target = protectTarget as Target;
			if (target != null)
			{
				target.Protected = true;
				m_targets.Add(target);
			}
		}
		m_timer = m_duration;
	}

	protected override void Update()
	{
		base.Update();
		if (m_targets.Count == 0)
		{
			return;
		}
		m_timer -= Time.deltaTime;
		if (m_timer <= 0f)
		{
			foreach (Target target in m_targets)
			{
				target.Protected = false;
			}
			m_targets.Clear();
			Destroy(gameObject);
		}
	}
}
