/*
 * Moves a piercing bolt in a straight line each frame and damages each enemy, turret or player on
 * another team that it passes through, until it meets scene geometry or runs out of range.
 * Initialize takes the direction from the child named Mesh and shows that mesh after a short
 * delay. Update advances the bolt, batches the distance travelled, and when the detection interval
 * expires casts one ray over that batch, with a layer mask chosen by the bolt's team. A scene hit
 * freezes the bolt and removes it after m_disappearTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoltArrow : Projectile
{
	public override void Initialize(CALVEFEN.Weapon weapon,Vector3 position, Quaternion rotation)
	{
		base.Initialize(weapon,position, rotation);

		base.transform.position = position;

		m_goMesh = base.transform.Find ("Mesh");
		m_goMesh.rotation = rotation;

		// The flight direction is read once here, so later rotation of the mesh does not steer the
		// bolt.
		m_direction = m_goMesh.forward;

		m_goMesh.gameObject.SetActive(false);

		StartCoroutine(DelayAppear());
	}
	
	protected override void Update()
	{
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
		// Rays are cast only when the interval expires, and each ray covers the steps since the
		// last ray.
		if ( m_currentDetectInterval <= 0f )
		{
			RaycastHit[] hits = null;
			// Example: three frames of 1 unit leave m_untestedLength at 3; the position has not
			// moved yet this frame, so the origin lies 2 units back and the 3-unit ray ends where
			// the bolt will be after this frame's move.
			Vector3 origin = transform.position - m_direction * (m_untestedLength - length);

			if (Team == Team.Player)
				hits = CALVEFEN.HitTest.Test(origin, m_direction, m_untestedLength, CALVEFEN.StaticLayer.EnemyMask | CALVEFEN.StaticLayer.SceneMask | CALVEFEN.StaticLayer.TargetMask | CALVEFEN.StaticLayer.TurretMask);
			else
				hits = CALVEFEN.HitTest.Test(origin, m_direction, m_untestedLength, CALVEFEN.StaticLayer.PlayerMask | CALVEFEN.StaticLayer.SceneMask | CALVEFEN.StaticLayer.TargetMask | CALVEFEN.StaticLayer.TurretMask);

			if ( hits != null )
			{
				foreach (RaycastHit hit in hits)
				{
					// Roots are kept across all casts, so each object is handled once per bolt
					// even when later rays cross it again.
					if (!hitObjectList.Contains (hit.transform.root))
					{
						hitObjectList.Add(hit.transform.root);
						
						if ( hit.transform.gameObject.layer == CALVEFEN.StaticLayer.Scene )
						{
							Enemy.CalOneShotKill(Projector, m_KilledCount);
							
							m_stop = true;
							transform.position = hits[0].point;
							StartCoroutine(DelayDisappear());
							return;
						}
						
						Enemy enemy = hit.transform.root.GetComponent<Enemy>();
						if ( enemy &&
							!enemy.InSameTeam(Team) &&
							enemy.TakeDamageFromWeapon(null, Projector, Projector.m_attackPower, hit.transform, hit.point) )
						{
							++m_KilledCount;
						}
						
						Turret turret = hit.transform.root.GetComponent<Turret>();
						if ( turret &&
							!turret.InSameTeam(Team) )
						{
							turret.TakeDamage(Projector, Projector.m_attackPower, null, hit.point);
						}
						
						PlayerController player = hit.transform.root.GetComponent<PlayerController>();
						if ( player &&
							!player.InSameTeam(Team) )
						{
							player.TakeDamage(Projector, Projector.m_attackPower, null, hit.point);
						}
					}
				}
			}
			if ( hits != null )
			{
				m_currentDetectInterval = m_detectInterval;
			}
			m_untestedLength = 0f;
		}
		transform.position += m_direction * length;
	}

	IEnumerator DelayDisappear()
	{
		yield return new WaitForSeconds(m_disappearTime);
		
		DestroySelfSilently();
	}

	IEnumerator DelayAppear()
	{
		yield return new WaitForSeconds(m_DelayAppearTime);
		
		m_goMesh.gameObject.SetActive(true);
	}
	
	public float m_speed;
	public float m_maxDistance;
	public float m_detectInterval;
	public float m_disappearTime = 1f;

	private Transform m_goMesh;
	private Vector3 m_direction;
	private float m_currentDetectInterval;
	private float m_untestedLength;
	private int m_KilledCount = 0;

	private List<Transform> hitObjectList = new List<Transform>();

	private bool m_stop = false;
	private float m_DelayAppearTime = 0.02f;
};
