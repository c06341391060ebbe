/*
 * Runs a beam turret that scans a box-shaped area in front of it every m_fAttackInterval seconds
 * and puts each enemy of another team it hits on a burn list. Update first ages that list:
 * ProcessAttackingEnemy damages every listed enemy on its own tick clock and counts down its burn
 * time, and dead or expired entries are dropped. A scan that hits anyone plays the fire effect and
 * spends capacity, and one that hits no one stops the effect. Burns already listed keep running
 * while capacity refills or the turret is broken, because that check comes after processing.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

public class EvilTower : DirectionTurret
{
    /// <summary>
    /// One burn entry: fAttackTime is the burn time left, and the inner interval pair times this
    /// enemy's damage ticks apart from the turret's scan clock.
    /// </summary>
    public class AttackingEnemy
    {
        public Enemy enemy;
        public float fAttackTime = 3f;

        public float m_fAttackInterval = 0.2f;

        public float m_fCurrAttackInterval;
    }

    public Transform ArcSend;

    public float m_CapacityConsumePerSecond = 5f;

    public float m_width = 2f;

    public float m_length = 4f;

    public SocketedEffect m_fireEffect;

    private List<AttackingEnemy> m_lstAttackingEnemy = new List<AttackingEnemy>();

    /// <summary>
    /// How long a burn lasts after the last scan that hit the enemy. With 3 s, an enemy that leaves
    /// the beam still takes damage for up to 3 s.
    /// </summary>
    private float m_fContinueTime = 3f;

    private float m_fAttackInterval = 0.5f;

    private float m_fCurrAttackInterval = 0.2f;

    private Transform m_range;

    public override void ShowHint(bool show)
    {
        m_range.gameObject.SetActive(show);
    }

    protected void Awake()
    {
        base.Awake();
        m_range = base.transform.Find("Range");
        // Stretches the marker by m_width across and m_length forward. The next line moves it
        // forward by half the length so it starts at the turret: with m_length 4 it moves 2 units
        // out.
        m_range.localScale = new Vector3(m_width * m_range.localScale.x, m_range.localScale.y, m_length * m_range.localScale.z);
        m_range.localPosition = new Vector3(m_range.localPosition.x, m_range.localPosition.y, m_range.localPosition.z + 1f * m_length / 2f);
        m_fCurrAttackInterval = m_fAttackInterval;
        // Capacity per scan is set so that scanning every m_fAttackInterval seconds spends
        // m_CapacityConsumePerSecond each second: 0.5 × 5 = 2.5 per scan.
        m_CapacityConsumeOnce = m_fAttackInterval * m_CapacityConsumePerSecond;
    }

    protected void Update()
    {
        base.Update();
        // Dead enemies are dropped before processing so they take no more ticks. The passes after
        // processing drop burns that ran out and enemies killed by this frame's ticks.
        m_lstAttackingEnemy.RemoveAll((AttackingEnemy atkEnemy) => atkEnemy.enemy.Hp <= 0f);
        ProcessAttackingEnemy();
        m_lstAttackingEnemy.RemoveAll((AttackingEnemy atkEnemy) => atkEnemy.fAttackTime <= 0f);
        m_lstAttackingEnemy.RemoveAll((AttackingEnemy atkEnemy) => atkEnemy.enemy.Hp <= 0f);
        if (IsInCapcityFilling() || BrokenDown)
        {
            m_fireEffect.Stop();
            return;
        }
        if (m_fCurrAttackInterval < 0f)
        {
            m_fCurrAttackInterval = m_fAttackInterval;
            // The sphere cast sweeps a ball of radius half of m_width, so the area hit matches the
            // marker's width.
            RaycastHit[] array = Physics.SphereCastAll(ArcSend.position, m_width / 2f, base.transform.forward, m_length, StaticLayer.EnemyMask);
            bool flag = false;
            RaycastHit[] array2 = array;
            for (int i = 0; i < array2.Length; i++)
            {
                Pawn component = array2[i].transform.root.GetComponent<Pawn>();
                if ((bool)component && component.Team != Team)
                {
                    Enemy enemy = component as Enemy;
                    if (enemy.Hp <= 0f)
                    {
                        continue;
                    }
                    if (!IsInAttackingEnemy(enemy))
                    {
                        AttackingEnemy attackingEnemy = new AttackingEnemy();
                        attackingEnemy.enemy = enemy;
                        attackingEnemy.fAttackTime = m_fContinueTime;
                        // An enemy that is not turret-attackable is never listed, but it still
                        // sets flag below, so it still lights the effect and costs capacity.
                        if (enemy.IsTurretAttackable())
                        {
                            m_lstAttackingEnemy.Add(attackingEnemy);
                        }
                    }
                    else
                    {
                        // An enemy that is already burning gets its full burn time restarted
                        // instead of a second entry.
                        ResetAttackingEnemy(enemy);
                    }
                    flag = true;
                }
            }
            if (flag)
            {
                m_fireEffect.Play(-1);
                ConsumeCapacity();
            }
            else
            {
                m_fireEffect.Stop();
            }
        }
        else
        {
            m_fCurrAttackInterval -= Time.deltaTime;
        }
    }

    private bool IsInAttackingEnemy(Enemy e)
    {
        using (List<AttackingEnemy>.Enumerator enumerator = m_lstAttackingEnemy.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (e.Equals(enumerator.Current.enemy))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void ResetAttackingEnemy(Enemy e)
    {
        foreach (AttackingEnemy attackingEnemy in m_lstAttackingEnemy)
        {
            if (e.Equals(attackingEnemy.enemy))
            {
                attackingEnemy.fAttackTime = m_fContinueTime;
            }
        }
    }

    private void ProcessAttackingEnemy()
    {
        foreach (AttackingEnemy attackingEnemy in m_lstAttackingEnemy)
        {
            attackingEnemy.fAttackTime -= Time.deltaTime;
            attackingEnemy.m_fCurrAttackInterval -= Time.deltaTime;
            if (attackingEnemy.m_fCurrAttackInterval <= 0f)
            {
                attackingEnemy.m_fCurrAttackInterval = attackingEnemy.m_fAttackInterval;
                // Each tick deals m_attackPower times the tick length, so damage per second equals
                // m_attackPower: with power 10, that is 2 damage every 0.2 s.
                attackingEnemy.enemy.TakeDamage(this, m_attackPower * attackingEnemy.m_fAttackInterval, attackingEnemy.enemy.m_transAimAt.position);
            }
        }
    }

    public override void DestroySelf()
    {
        base.DestroySelf();
    }

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);
        Weapon.ModifyProperty(dic, "continuetime", ref m_fContinueTime);
    }

    private void OnDrawGizmos()
    {
    }
}
