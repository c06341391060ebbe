/*
 * Twin-barrelled turret that targets the enemy with the most Hp inside its sphere and fires a left
 * shot, then a right shot a short delay later. Update steps the base turret's action enumerator,
 * which runs Action_Fire; that takes one capacity charge per volley and hands both shots to the
 * FireProcess coroutine. Each shot plays its effects and sound, casts a ray from its muzzle along
 * its forward axis out to m_radius, and damages the enemy on the first returned hit. Stepping
 * pauses while capacity is refilling or the turret is broken down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CALVEFEN;

public class CannonTower : SeekAttackTurret
{
    public float m_CapacityConsume       = 2f;// 子装一次扣除的充能容量
    public float m_fireInterval =  0.2f;// 两次开枪的间隔时间
    public CALVEFEN.SocketedEffect m_fireEffectLeft;//左枪效果
	public CALVEFEN.SocketedEffect m_tailEffectLeft;	//左枪开枪时的尾气效果
	public CALVEFEN.SocketedEffect m_fireEffectRight; //右枪效果
	public CALVEFEN.SocketedEffect m_tailEffectRight; //右枪开枪时的尾气效果
	public Transform          m_aimLeft;         // 左枪发射孔位置
	public Transform          m_aimRight;        // 右枪发射孔位置
	public AudioClip m_shootSound;
	
	private Transform         m_seekRange;        // 索敌范围
	
	public override void ShowHint(bool show)
	{
		m_seekRange.gameObject.SetActive(show);
	}
	
	protected void Awake()
	{
		base.Awake();
		// 充能扣除值
		m_CapacityConsumeOnce = m_CapacityConsume;
		// 索敌范围
		m_seekRange = transform.Find("SeekRange");
		// The range marker is scaled to the seek diameter in X and Z while its Y scale is kept, so
		// m_radius 5 gives a scale of 10.
		m_seekRange.transform.localScale = new UnityEngine.Vector3(m_radius * 2f, 
		                                                    m_seekRange.transform.localScale.y,
		                                                    m_radius * 2f);
	}
	
	protected  void Update()
	{
		base.Update();		
		// While refilling or broken down, the action enumerator is not advanced, so whatever
		// action is current simply waits where it is.
		if(IsInCapcityFilling() || BrokenDown)
			return;
		
		// 开枪动作
		if (null != m_action)
			m_action.MoveNext();
	}
	
	protected override IAttackTarget SeekTarget()
	{
		IAttackTarget target = null;		
		
		Collider[] colliders = Physics.OverlapSphere (transform.position, m_radius, StaticLayer.EnemyMask);
		float maxhp = 0;
		foreach (Collider sphere in colliders)
		{	
			Enemy enemy = sphere.transform.root.GetComponent<Enemy>();
			if(enemy == null)
				continue;
			if(InSameTeam(enemy.Team))
				continue;
			if(enemy.IsTurretAttackable() == false)
				continue;
			
			// Strict comparison from a start of 0 means an enemy with Hp of 0 or less is never
			// picked, and ties keep the earlier collider; Hp values 30, 80 and 50 select the 80
			// one.
			if(enemy.Hp > maxhp)
			{
				maxhp = enemy.Hp;
				target = enemy;
			}
		}
				
		return target;
	}
	
	protected override IEnumerator<bool> Action_Fire()
	{
		ConsumeCapacity();		// 开火时扣除充能容量
		
		StartCoroutine(FireProcess());
		// The single yield holds the action for one step, and the next MoveNext switches to idle
		// while the coroutine keeps firing on its own.
		yield return true;

        SwitchAction(Action_Idle());
	}
	
	private void FireLeft()
	{
		m_fireEffectLeft.Play();
		m_tailEffectLeft.Play();

        // 音效
        if(null != m_shootSound)
            audio.PlayOneShot(m_shootSound);
		
		RaycastHit[] hits = HitTest.Test(m_aimLeft.position,
		                                 m_aimLeft.forward,
		                                 m_radius,
		                                 CALVEFEN.StaticLayer.EnemyMask);
		                                 
		if(hits != null)
		{
			// Only the first element of hits is examined; if its root carries no Enemy, the shot
			// deals no damage.
			foreach(RaycastHit rayHit in hits)
			{
	            Enemy enemy = rayHit.transform.root.GetComponent<Enemy>();
	            // 攻击伤害(扣血或扣无敌能量)	
	            if(null != enemy)
	            {
	                enemy.TakeDamageFromWeapon(this, this, m_attackPower, rayHit.transform, rayHit.point);
	            }
				// 如果确定子弹不能穿透，那就应该只取离开枪口最近的一个目标。
				break;
			}
		}
	}
	
	// 右枪开枪动作
	private void FireRight()
	{
		m_fireEffectRight.Play();
		m_tailEffectRight.Play();

        // 音效
        if (null != m_shootSound)
            audio.PlayOneShot(m_shootSound);
		
		RaycastHit[] hits = HitTest.Test(m_aimRight.position,
		                                 m_aimRight.forward,
		                                 m_radius,
		                                 CALVEFEN.StaticLayer.EnemyMask);                                 
		if(hits != null)
		{
			foreach(RaycastHit rayHit in hits)
			{
	            Enemy enemy = rayHit.transform.root.GetComponent<Enemy>();
	            // 攻击伤害(扣血或扣无敌能量)	
	            if (null != enemy)
	            {
	                enemy.TakeDamageFromWeapon(this, this, m_attackPower, rayHit.transform, rayHit.point);
	            }
				// 如果确定子弹不能穿透，那就应该只取离开枪口最近的一个目标。
				break;
			}
		}
	}
	
	// 开枪过程
	private IEnumerator FireProcess()
	{
		FireLeft();
		
		// 时间等待
		float timecount = 0.0f;
		// Frame times are summed after each yield, so the right shot fires on the first frame the
		// total reaches m_fireInterval; at 60 fps with 0.2 s that is about 12 frames.
		while(timecount < m_fireInterval)
		{
			yield return null;
			timecount += Time.deltaTime;
		}
		
		FireRight();
	}

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);

        // The FireRate entry adjusts m_shootTime.
        Weapon.ModifyProperty(dic, "FireRate", ref m_shootTime);
    }
	
	private void OnDrawGizmos() 
	{
        Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, m_radius);
	}

    /// <summary>
    /// 清理数据自删除
    /// </summary>
    public override void DestroySelf()
    {
        base.DestroySelf();
    }
    
}
