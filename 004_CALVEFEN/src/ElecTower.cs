/*
 * Keeps arcs attached to up to m_nAttackAmount enemies and damages each one in pulses. Each frame,
 * Update first drops tracked enemies that have left the circular range on the XZ plane or have no
 * Hp left, destroying their arc objects. It then adds in-range attackable enemies until the limit
 * is reached, and finally runs each entry's pulse countdown. Each pulse takes one capacity charge
 * and deals m_attackPower times the pulse time; if capacity runs short, or the turret is refilling
 * or broken down, every arc is dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using CALVEFEN;

public class ElecTower : CapacityTurret
{
	public float m_CapacityConsumePerSecond = 5f;// 每秒钟消耗的充能容量
	public float m_AttackRange = 5f;// 攻击半径(圆形区域)
	public GameObject arcPrefab;
	public Transform ArcSend;
	
	private int m_nAttackAmount = 2;
	private float m_fAttackTime = 0.4f;
	
	public AudioClip m_SkillBeginAudio;
	public AudioClip m_SkillDamageAudio;
	public ParticleSystem m_ElecEffect;

	private Transform m_range;
	
	public class AttackingEnemy
	{
		public Enemy enemy;
		public bool bDelete;
		public GameObject tmpobj;
		public float fAttackTime = 0.2f;

		~AttackingEnemy()
		{
		}
	}
	
	private List<AttackingEnemy> m_lstAttackingEnemy = new List<AttackingEnemy>();
	
	public override void ShowHint(bool show)
	{
		m_range.gameObject.SetActive(show);
	}
	
	protected void Awake()
	{
		base.Awake();
		
		m_range = transform.Find("Range");
		m_range.localScale = new UnityEngine.Vector3(m_AttackRange * 2f, 
		                                             m_range.localScale.y,
		                                             m_AttackRange * 2f);
		// 充能扣除值
		m_CapacityConsumeOnce = m_fAttackTime * m_CapacityConsumePerSecond;
	}
	
	protected  void Update()
	{
		base.Update();
		
		if(IsInCapcityFilling() || BrokenDown)
		{
			DeleteAllAttackingEnemy();
			return;
		}		

		foreach(AttackingEnemy attackEnemy in m_lstAttackingEnemy)
		{
            float dis = Vector2.Distance(new Vector2(attackEnemy.enemy.transform.position.x, 
                                                     attackEnemy.enemy.transform.position.z),
                                                new Vector2(Position.x, Position.z));
            if (dis > m_AttackRange)
            {
                attackEnemy.bDelete = true;
            }
            else
            {
                attackEnemy.bDelete = false;
            }
            // 在enemy要死时，删掉arc
            if (attackEnemy.enemy.Hp <= 0.0f)
            {
                attackEnemy.bDelete = true;
            }
			// 目标要消失
			if(attackEnemy.bDelete)
			{
				// 删除当前
				Destroy(attackEnemy.tmpobj);
			}          
		}

		// Entries are removed after the loop, because the list cannot be changed while it is being
		// enumerated.
		m_lstAttackingEnemy.RemoveAll((AttackingEnemy atkEnemy) =>
		{	
            return atkEnemy.bDelete;
		});
		
		foreach(Enemy e in Level.Instance.Enemies)
		{
			
			Vector3 curPos = e.transform.position;
            float dis = Vector2.Distance(new Vector2(curPos.x, curPos.z),
                                                 new Vector2(Position.x, Position.z));
			if(dis <= m_AttackRange)
			{
				if(m_lstAttackingEnemy.Count < m_nAttackAmount && !IsInAttackingEnemy(e)
				    && e.IsTurretAttackable() == true)
				{
					AttackingEnemy tmp = new AttackingEnemy();
					tmp.enemy = e;
					// A negative countdown makes the new target take its first pulse in this same
					// frame.
					tmp.fAttackTime = -1f;
					tmp.tmpobj = (GameObject)Instantiate(arcPrefab);
					ArcReactor_Arc tmparc = tmp.tmpobj.GetComponent<ArcReactor_Arc>();
					tmparc.shapeTransforms = new Transform[]{ArcSend.transform, e.m_transAimAt};
					// 添加
					m_lstAttackingEnemy.Add(tmp);
					
					if(null != m_SkillBeginAudio)
						audio.PlayOneShot(m_SkillBeginAudio);
				}
			}
		}
		
		foreach(var attacking in m_lstAttackingEnemy)
		{
			if(attacking.fAttackTime < 0f)
			{
				// The countdown restarts before the capacity check; with an m_attackPower of 10,
				// each pulse deals 4, about 10 per second per target.
				attacking.fAttackTime = m_fAttackTime;
				if(IsCapcityEnough())
				{
					ConsumeCapacity();
					attacking.enemy.TakeDamage(this, m_attackPower * m_fAttackTime, attacking.enemy.m_transAimAt.position);
					
					if(null != m_ElecEffect)
					{
						ParticleSystem psys = Level.Instance.EffectManager.SpawnAsChild(m_ElecEffect, attacking.enemy.m_transAimAt);
					    if(psys != null)
						{
					        psys.Play();
					    }

                        if (null != m_SkillDamageAudio)
                            audio.PlayOneShot(m_SkillDamageAudio);
					}
				}
				else
				{
					DeleteAllAttackingEnemy();
					// DeleteAllAttackingEnemy clears the list being enumerated, so the loop must
					// stop here.
					break;
				}
			}
			else
			{
				attacking.fAttackTime -= Time.deltaTime;
			}
		}
	}
	
	private bool IsInAttackingEnemy(Enemy e)
	{
		foreach(AttackingEnemy ae in m_lstAttackingEnemy)
		{
			if(e.Equals(ae.enemy))
			{
				return true;
			}
		}
		return false;
	}
	
	private void DeleteAllAttackingEnemy()
	{
		foreach(AttackingEnemy ae in m_lstAttackingEnemy)
		{
			Destroy(ae.tmpobj);
		}
		m_lstAttackingEnemy.Clear();
	}

    public override void DestroySelf()
    {
        base.DestroySelf();
		// Arcs are destroyed before the list is cleared, so no arc object outlives its entry.
		foreach(AttackingEnemy ae in m_lstAttackingEnemy)
		{
			Destroy(ae.tmpobj);
		}
		m_lstAttackingEnemy.Clear();
    }

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);
        // The attackAmount entry changes how many enemies can be held at once.
        Weapon.ModifyProperty(dic, "attackAmount", ref m_nAttackAmount);
    }
}
