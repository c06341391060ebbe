using UnityEngine;

/// <summary>
/// A turret with hit points: enemies attack it, and some enemies break it down for a while.
/// </summary>
public abstract class MechanicalTurret : Turret, IAttackTarget, IInfluencableTurret
{
	public int m_maxHp = 100;
	public float m_entityRadius = 0.5f;

	private float m_hp;
	private bool m_brokenDown;
	private ProgressBar m_bloodBar;

	protected override void Awake()
	{
		base.Awake();
		m_hp = m_maxHp;
		Transform slot = transform.Find("UISlot");
		if (slot)
		{
			m_bloodBar = slot.GetComponent<UISlot>().Bar;
			if (m_bloodBar)
			{
				m_bloodBar.MaxValue = m_maxHp;
				m_bloodBar.Value = m_hp;
			}
		}
	}

	/// <summary>
	/// Loses the power in hit points and is destroyed at none; returns whether it is destroyed.
	/// </summary>
	public override bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
	{
		if (IsDied)
		{
			return true;
		}
		m_hp = Mathf.Max(0f, m_hp - attackPower);
		if (m_bloodBar)
		{
			m_bloodBar.Value = m_hp;
		}
		if (IsDied)
		{
			DestroySelf();
		}
		return IsDied;
	}

	/// <summary>
	/// A broken-down turret stops working until it is set up again.
	/// </summary>
	public void BreakDown(bool down)
	{
		m_brokenDown = down;
	}

	public bool BrokenDown
	{
		get { return m_brokenDown; }
	}

	public Vector3 Position
	{
		get { return transform.position; }
	}

	public float EntityRadius
	{
		get { return m_entityRadius; }
	}

	public Vector3 AttackPoint
	{
		get { return transform.position; }
	}

	public bool IsDied
	{
		get { return m_hp <= 0f; }
	}

	public float HP
	{
		get { return m_hp; }
	}
}
