using UnityEngine;
using CALVEFEN;

/// <summary>
/// A hand grenade: the weapon view puts the gun away, the grenade is thrown from the player, and
/// the throw lasts m_throwTime.
/// </summary>
public class Grenade : ClickProp
{
	public static readonly StateBase ThrowState = new StateBase();

	public PlayerWeapon.ViewSettings m_view = new PlayerWeapon.ViewSettings();
	public Projectile m_projectile;
	public float m_throwTime = 0.5f;

	private StateBase m_state = IdleState;
	private float m_timer;

	public StateBase State
	{
		get { return m_state; }
	}

	public override void Use()
	{
		m_player.FPSLayer.ThrowGrenade(this);
	}

	/// <summary>
	/// Launches the projectile, which explodes with this grenade's power and team.
	/// </summary>
	public void Throw()
	{
		m_state = ThrowState;
		m_timer = m_throwTime;
		Transform from = m_player.transform;
		Projectile projectile = (Projectile)Object.Instantiate(m_projectile);
		projectile.Initialize(this, from.position, from.rotation);
	}

	protected override void Update()
	{
		base.Update();
		if (m_state == ThrowState)
		{
			m_timer -= Time.deltaTime;
			if (m_timer <= 0f)
			{
				m_state = IdleState;
			}
		}
	}
}
