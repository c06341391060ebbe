/*
 * Every m_cureInterval seconds, raises the Hp of each enemy the level lists within m_radius by a
 * fixed fraction of its maximum Hp; Awake also sizes the Range marker to that radius.
 */
using UnityEngine;
using CALVEFEN;

public class CureTower : MechanicalTurret
{
	public float m_hpRaisePercent  = 0.005f;		// 每次恢复生命值百分比
	public float m_cureInterval   = 0.1f;			// 加血间隔时间
	public float m_radius;		            // 攻击范围
	private Transform         m_range;            // 索敌范围
	
	private float             m_timeCount;			
	
	public override void ShowHint(bool show)
	{
		m_range.gameObject.SetActive(show);
	}
	
	protected void Awake()
	{
		base.Awake();
		
		m_range = transform.Find("Range");
		m_range.localScale = new UnityEngine.Vector3(m_radius * 2f, 
		                                             m_range.localScale.y,
		                                             m_radius * 2f);	
		// 时间差距
		m_timeCount = Time.time;
	}
	
	protected void Update()
	{
		base.Update();
		
		// m_timeCount holds the Time.time of the last tick; with 0.005 and a MaxHp of 1000, each
		// tick adds 5 Hp.
		if(Time.time - m_timeCount > m_cureInterval)
		{
            foreach (Enemy e in Level.Instance.Enemies)
			{			    
                if (Vector3.Distance(transform.position, e.transform.position) <= m_radius)
			    {
                    e.SetHp(e.Hp + e.MaxHp * m_hpRaisePercent);
			    }
			}
			
			// 时间归零
			m_timeCount = Time.time;
		}
	}
}
