/*
 * A shell that follows a ballistic path computed by ProjectValue from 9.8 and its launch velocity,
 * and is tested each frame for overlap with players, turrets or scene geometry within m_zRadius.
 * On any contact it deals area damage and destroys itself. Players take m_attackPower; turrets and
 * Target objects take that value multiplied by m_turretDamegeRate.
 */
using System;
using CALVEFEN;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// 能杀冰雕的投掷物,由于时稍复杂所以采用了脚本的形式
/// </summary>
public class PumpkinHeadProjector : Projectile
{
	public Vector3 m_velocity = Vector3.zero;
    protected ProjectValue m_projectValue = null;
    public float m_zForce = 0.1f;
    public float m_zRadius = 0.5f;
    public float m_attackPower = 1;
    public float m_turretDamegeRate = 1.5f;

	//初始化第一帧用的
	protected override void Start () {
        base.Start();
        // Built in Start rather than on creation, so it picks up the m_velocity that PumpkinHead
        // sets right after instantiating the shell.
        m_projectValue = new ProjectValue(9.8f, m_velocity, transform.position);
	}

    private bool IsObject(Collider collider)
    {
        // Accepts every collider, so any overlap on the three masks counts as a hit.
        return true;
    }

    protected override void Update()
    {
        base.Update();

        m_projectValue.Tick(Time.deltaTime);
        transform.position = m_projectValue.Position;

        bool l_bCheck = HitTest.CheckSphere(transform.position, m_zRadius, 
            StaticLayer.PlayerMask | StaticLayer.TurretMask | StaticLayer.SceneMask,
            (collider) =>
        {
            return IsObject(collider);
        });

        //产生碰撞
        if (l_bCheck)
        {
            ExplodeAndDestroySelf();
            return;
        }
    }

    protected void ExplodeAndDestroySelf()
    {

        /**
         * 造成爆炸效果
         * 1对英雄造成处确伤害
         * 2对机关造成处确伤害
         * 3对冰雕类怪物造成处确伤害范围可设置
         */
        PlayerController.RangeDamage(m_attackPower, transform.position, m_damageRadius, Team);
        // Turrets and Target objects use the same multiplier; for example, power 10 and rate 1.5
        // deal 15.
        Turret.RangeDamage(m_attackPower * m_turretDamegeRate, transform.position, m_damageRadius, Team);
        Target.RangeDamage(m_attackPower * m_turretDamegeRate, transform.position, m_damageRadius, Team);

        DestroySelf();
    }
}
