/*
 * Flies an arrow in a straight line, stops it at the first object its ray test meets, then after
 * m_delayExplodeTime deals area damage and destroys it. Distance accumulates each frame and one
 * ray covers it when the detection interval expires. When the first hit belongs to an enemy,
 * turret or player on another team, the arrow is parented to the hit transform, so it stays stuck
 * to that object and follows it until it explodes.
 */
using UnityEngine;
using System.Collections;

public class BowArrow : Projectile
{
	public override void Initialize(CALVEFEN.Weapon weapon,Vector3 position, Quaternion rotation)
	{
		base.Initialize(weapon,position, rotation);

		base.transform.position = position;

		m_goMesh = base.transform.Find ("Mesh");
		m_goMesh.rotation = rotation;

		m_direction = m_goMesh.forward;

		m_goMesh.gameObject.SetActive(false);

		StartCoroutine(DelayAppear());
	}
	
	protected override void Update()
	{
		// Once stuck, the arrow neither moves nor tests again; only the explode coroutine is left
		// running.
		if ( m_stop )
		{
			return;
		}
		
		float length = m_speed * Time.deltaTime;
		m_maxDistance -= length;
		if ( m_maxDistance <= 0f )
		{
			DestroySelfSilently();
			return;
		}
		
		m_currentDetectInterval -= Time.deltaTime;
		m_untestedLength += length;
		if ( m_currentDetectInterval <= 0f )
		{
			RaycastHit[] hits = null;
			// The origin is set back by the distance batched before this frame, so the ray spans
			// every step since the last cast.
			Vector3 origin = transform.position - m_direction * (m_untestedLength - length);
			
			if (Team == Team.Player)
				hits = CALVEFEN.HitTest.Test(origin, m_direction, m_untestedLength, CALVEFEN.StaticLayer.EnemyMask | CALVEFEN.StaticLayer.SceneMask | CALVEFEN.StaticLayer.TargetMask | CALVEFEN.StaticLayer.TurretMask);
			else
				hits = CALVEFEN.HitTest.Test(origin, m_direction, m_untestedLength, CALVEFEN.StaticLayer.PlayerMask | CALVEFEN.StaticLayer.SceneMask | CALVEFEN.StaticLayer.TargetMask | CALVEFEN.StaticLayer.TurretMask);
			
			if ( hits != null )
			{				
				Enemy enemy = hits[0].transform.root.GetComponent<Enemy>();
				if ( enemy &&
				    !enemy.InSameTeam(Team) )
				{
					transform.parent = hits[0].transform;
				}
				
				Turret turret = hits[0].transform.root.GetComponent<Turret>();
				if ( turret &&
				    !turret.InSameTeam(Team) )
				{
					transform.parent = hits[0].transform;
				}
				
				PlayerController player = hits[0].transform.root.GetComponent<PlayerController>();
				if ( player &&
				    !player.InSameTeam(Team) )
				{
					transform.parent = hits[0].transform;
				}
				
				m_stop = true;
				transform.position = hits[0].point;

				StartCoroutine(DelayExplode());

				return;
			}
			// The interval and the batch are reset only while nothing has been hit.
			m_currentDetectInterval = m_detectInterval;
			m_untestedLength = 0f;
		}
		transform.position += m_direction * length;
	}

	IEnumerator DelayExplode()
	{
		yield return new WaitForSeconds(m_delayExplodeTime);
		
		ExplodeAndDestroySelf();
	}

	IEnumerator DelayAppear()
	{
		yield return new WaitForSeconds(m_DelayAppearTime);
		
		m_goMesh.gameObject.SetActive(true);
	}

	protected void ExplodeAndDestroySelf()
	{
		// Player arrows damage turrets and enemies within m_damageRadius; arrows of any other team
		// damage players with the weapon's attack power.
		if ( Team == Team.Player )
		{
			Turret.RangeDamage(Projector, this.transform.position, m_damageRadius, Team);
			Enemy.RangeDamage(Projector, this.transform.position, m_damageRadius, Team);
		}
		else
		{
			PlayerController.RangeDamage(Projector.m_attackPower,
				this.transform.position,
				m_damageRadius,
				Team);
		}
		
		DestroySelf();
	}
	
	public float m_speed;
	public float m_maxDistance;
	public float m_detectInterval;
	public float m_delayExplodeTime = 1f;
	
	private Transform m_goMesh;
	private Vector3 m_direction;
	private float m_currentDetectInterval;
	private float m_untestedLength;

	private bool m_stop = false;
	private float m_DelayAppearTime = 0.02f;
};
