/*
 * Launches a physics-driven grenade from the player, or for other teams from the PVP defender's
 * attack point, and explodes it when its fuse runs out or a sphere check around it touches a
 * listed layer.
 */
using UnityEngine;

public class GA40Grenade : Projectile
{
	private const float RightOffset = 0.2f;
	private const float UpOffset = 0.2f;

	public override void Initialize(CALVEFEN.Weapon weapon,
		Vector3 position,
		Quaternion rotation)
	{

		base.Initialize(weapon,position, rotation);
		Transform trans = base.transform.Find("Mesh");
		trans.rotation = rotation;

		// Physics is switched on and leftover velocity cleared before the impulse, so the launch
		// does not add to old motion.
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;

		if (Team == Team.Player)
		{
			Transform player = Level.Instance.Player.transform;
			Vector3 pos = player.position + player.up * RightOffset + player.right * UpOffset;
			base.transform.position = pos;
			
			
			// Adding m_zForce times up tilts the throw upward; with the default 0.1 the direction
			// is forward plus a tenth of up, scaled by m_launchForce as an impulse.
			Vector3 forceDir = player.forward + player.up * m_zForce;
			rigidbody.AddForce(forceDir * m_launchForce, ForceMode.Impulse);
		}
		else
		{
			PVPDefender defender = Level_PVP.Instance.Defender;
			base.transform.position = defender.TransAttack.position;
			
			
			Vector3 forceDir = defender.transform.forward + defender.transform.up * m_zForce;
			rigidbody.AddForce(forceDir * m_launchForce, ForceMode.Impulse);
		}
	}
	
	private bool IsObject(Collider collider)
	{
		return true;
	}
	
	protected override void Update()
	{
		m_explosionTime -= Time.deltaTime;
		if ( m_explosionTime <= 0f )
		{
			ExplodeAndDestroySelf();
		}
		
		
		bool ret = false;
		
		// Player grenades react to enemy, scene and target layers, other teams to player, scene
		// and target; the filter passed in accepts every collider.
		if (Team == Team.Player)
		{
			ret = CALVEFEN.HitTest.CheckSphere(this.transform.position, m_zRadius, CALVEFEN.StaticLayer.EnemyMask | CALVEFEN.StaticLayer.SceneMask | CALVEFEN.StaticLayer.TargetMask,
		                              collider => IsObject(collider));
		}
		else
		{
			ret = CALVEFEN.HitTest.CheckSphere(this.transform.position, m_zRadius, CALVEFEN.StaticLayer.PlayerMask | CALVEFEN.StaticLayer.SceneMask | CALVEFEN.StaticLayer.TargetMask,
			                              collider => IsObject(collider));
		}

		if (ret)
		{
			ExplodeAndDestroySelf();
			return;
		}
	}
	
	public float m_explosionTime;
	public float m_launchForce;
	public float m_zForce = 0.1f;
	public float m_zRadius = 0.5f;
}
