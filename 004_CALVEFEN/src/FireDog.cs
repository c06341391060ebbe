/*
 * A suicide enemy: it destroys itself after attacking, and on death it plays an explosion sound
 * and deals area damage to the enemy and target layers within m_explosionRadius.
 */
using UnityEngine;

#region 包含
using System.Collections.Generic;
using CALVEFEN;
using TPair = System.Collections.Generic.KeyValuePair<int, int>;
#endregion

public class FireDog : Enemy
{
	public float m_explosionRadius;
	public AudioClip m_explosionSound;
	
	protected void Awake()
	{
		base.Awake();
	}

	public override void OnPostAttack()
	{
		base.OnPostAttack();
        DestroySelf();
	}

	protected override void OnDeath()
	{
		// The death delay grows to the explosion sound's length so the clip can finish; with no
		// sound it stays 0.
		float deathTime = 0.0f;
		
		if(m_explosionSound)
		{
			audio.PlayOneShot(m_explosionSound);
			
			if(m_explosionSound.length > deathTime)
			{
				deathTime = m_explosionSound.length;
			}
		}
		
		RangeDamage(this, transform.position, m_explosionRadius, CALVEFEN.StaticLayer.EnemyMask | CALVEFEN.StaticLayer.TargetMask);
		
		// 不需要播放死亡动画 - 直接死亡
		OnDeathHelper(deathTime, true);
	}
}
