/*
 * An enemy registered with the level as a counted enemy, keyed by its type. When
 * RegisterCountedEnemy returns true, it breaks down every influenceable turret in the player's
 * tactics view and subscribes so that turrets created later break down too. OnDeath undoes both
 * when UnregisterCountedEnemy returns true. On the projection animation event it lobs a
 * PumpkinHeadProjector shell, and a non-negative m_lifeTime makes it destroy itself when the time
 * runs out.
 */
using System;
using CALVEFEN;
using UnityEngine;
using Random = UnityEngine.Random;

public class PumpkinHead : Enemy, ICountedEnemy
{
    public PumpkinHeadProjector m_Projector;
    public Transform m_attackTrans;
    public Transform m_attackTransLeft;
    /// <summary>
    /// Any negative value means no time limit; for example, 5 destroys the pumpkin after about five
    /// seconds.
    /// </summary>
    public float m_lifeTime = -1;
    private float m_launchForce = 11;
    public float m_turretDamegeRate = 1.5f; 

	protected void Awake()
    {
        base.Awake();
        if (Level.Instance.RegisterCountedEnemy(this))
        {
            var tacticsview = Level.Instance.Player.m_layerTacticsView;
            tacticsview.OnCreateTurret += OnTurretCreated;
            foreach (Turret turret in tacticsview.Turrets)
            {
                BreakDownTurret(turret, true);
            }
        }
    }

    /// <summary>
    /// The handler is static, so every instance adds and removes an equal delegate and the -= in
    /// OnDeath matches the += in Awake.
    /// </summary>
    private static void OnTurretCreated(Turret turret)
    {
        BreakDownTurret(turret, true);
    }

    /// <summary>
    /// Turrets that do not implement IInfluencableTurret are left untouched. Awake passes true and
    /// OnDeath passes false.
    /// </summary>
    private static void BreakDownTurret(Turret turret, bool down)
    {
        var influencable = turret as IInfluencableTurret;
        if (influencable != null)
        {
            influencable.BreakDown(down);
        }
    }

    protected override void OnDeath()
    {
        if (Level.Instance.UnregisterCountedEnemy(this))
        {
            var tacticsview = Level.Instance.Player.m_layerTacticsView;
            tacticsview.OnCreateTurret -= OnTurretCreated;
            foreach (Turret turret in tacticsview.Turrets)
            {
                BreakDownTurret(turret, false);
            }
        }
        base.OnDeath();
    }

    protected void Update()
    {
        if (m_lifeTime >= 0)
        {
            m_lifeTime -= Time.deltaTime;
            if (m_lifeTime <= 0)
            {
                DestroySelf();
                return;
            }
        }
        base.Update();
    }

    public override void OnAnimationProject()
    {
        Project(m_attackTrans);
    }

    private void Project(Transform trans)
    {
        float distanceRate = 1;
        if (AttackTarget != null && !AttackTarget.Equals(null))
        {
            // Launch speed scales with distance over attack radius: a target 6 units away with a
            // radius of 12 gives 0.5, so the speed is 11 × 0.5 = 5.5. Without a target the full 11
            // is used.
            distanceRate = Vector3.Distance(transform.position, AttackTarget.Position) / m_attackRadius;
        }
        //发射炮弹
        var projectile = (PumpkinHeadProjector)Instantiate(m_Projector, trans.position, trans.rotation);
        projectile.Team = Team.Computer;
        projectile.m_attackPower = m_attackPower; 
        projectile.m_turretDamegeRate = m_turretDamegeRate;
        projectile.m_velocity = (trans.forward * m_launchForce) * distanceRate;
        Debug.DrawRay(trans.position, trans.forward * 10, Color.green);
    }

    /// <summary>
    /// All pumpkins share the single key typeof(PumpkinHead).
    /// </summary>
    public object CounterKey
    {
        get
        {
            return typeof(PumpkinHead);
        }
    }
}
