/*
 * Fires an arrow from the weapon toward where the player stood at launch, then moves it straight
 * each frame until its range runs out. Hit tests are batched: distance piles up between checks,
 * and one ray then covers the whole untested stretch. On a hit it stops, sticks to an enemy
 * player, and after a delay deals area damage before destroying itself.
 */
using System.Collections;
using UnityEngine;
using CALVEFEN;

public class PVPDefenderBowArrow : Projectile
{
	public float m_speed;
	public float m_maxDistance;
	public float m_detectInterval;
	public float m_delayExplodeTime = 1.0f;
	
	private Vector3 m_direction;
	private float m_currentDetectInterval;
	private float m_untestedDistance;
	private bool m_stop;
	
	
	public override void Initialize(Weapon weapon, Vector3 position, Quaternion rotation)
	{
		base.Initialize(weapon, position, rotation);
		transform.position = weapon.transform.position;
		
		// The direction is fixed here, so the arrow does not follow a moving target.
		m_direction = (Level.Instance.Player.transform.position - transform.position).normalized;
		
	}


	// Update is called once per frame
	protected override void Update ()
	{
		if (m_stop)
			return;
		
		float distance = m_speed * Time.deltaTime;
		// m_maxDistance is spent as remaining range.
		m_maxDistance -= distance;
		//if players don't hit the arrow in maxDistance, destroy it
		if (m_maxDistance <= 0)
		{
			DestroySelfSilently();
			return;
		}
		
		m_untestedDistance += distance;
		m_currentDetectInterval -= Time.deltaTime;
		if (m_currentDetectInterval <= 0)
		{
			// The position has not moved yet this frame, so backing up by untested minus this
			// frame's step gives the segment start. E.g. steps 2, 2, 2 give untested 6, origin 4
			// back, and a ray reaching 2 ahead.
			Vector3 pos = transform.position - m_direction * (m_untestedDistance - distance);
			RaycastHit[] hits = HitTest.Test(pos, m_direction, m_untestedDistance, StaticLayer.PlayerMask | StaticLayer.SceneMask);
			if (hits != null)
			{
				RaycastHit hit = hits[0];
				PlayerController player = hit.transform.root.GetComponent<PlayerController>();
				if (player != null && !player.InSameTeam(Team))
				{
					// Parenting makes the arrow ride along with the hit player until it explodes.
					transform.parent = hit.transform;
				}
				
				m_stop = true;
				
				transform.position = hit.point;
				StartCoroutine(DelayExplode());
				return;
			}
			// The interval starts at zero, so the first frame always tests.
			m_currentDetectInterval = m_detectInterval;
			m_untestedDistance = 0;
		}
	
		transform.position += m_direction * distance;
	}
	
	IEnumerator  DelayExplode()
	{
		yield return new WaitForSeconds(m_delayExplodeTime);
		ExplodeAndDestroySelf();
	}
	
	protected void ExplodeAndDestroySelf()
	{
		PlayerController.RangeDamage(Projector.m_attackPower, transform.position, m_damageRadius, Team);
		
		DestroySelf();
	}
}
