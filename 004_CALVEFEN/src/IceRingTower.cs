/*
 * Runs a slowing pulse turret as two hand-stepped iterator states. A seek state checks a sphere
 * around the turret every m_seekTargetInterval seconds, and an idle state waits m_shootTime
 * seconds after a pulse. Update steps the current state once per frame, and only while capacity
 * isn't refilling and the turret isn't broken, so both timers pause during those times. A pulse
 * that finds any collider slows every enemy inside, plays the effect and sound, spends capacity
 * and switches to idle, and idle then hands control to a fresh seek state.
 */
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

public class IceRingTower : CapacityTurret
{
    public float m_CapacityConsume = 1f;

    public float m_radius = 3f;

    public AudioClip m_sendSound;

    public float m_shootTime = 1f;

    public float m_seekTargetInterval = 0.3f;

    public SocketedEffect m_fireEffect;

    private float m_ReduceTime = 1f;

    private float m_SlowRate = 1f;

    private Transform m_seekRange;

    /// <summary>
    /// Holds the current state. Each state replaces it through SwitchAction, and the new state is
    /// first stepped on the next Update.
    /// </summary>
    private IEnumerator<bool> m_action;

    public override void ShowHint(bool show)
    {
        m_seekRange.gameObject.SetActive(show);
    }

    protected void Awake()
    {
        base.Awake();
        m_CapacityConsumeOnce = m_CapacityConsume;
        m_seekRange = base.transform.Find("Range");
        // Scales the range marker to the sphere's diameter on x and z, for example 6 units for a
        // radius of 3.
        m_seekRange.transform.localScale = new Vector3(m_radius * 2f, m_seekRange.transform.localScale.y, m_radius * 2f);
    }

    protected void Start()
    {
        base.Start();
        m_action = Action_SeekTarget();
    }

    protected void Update()
    {
        base.Update();
        if (!IsInCapcityFilling() && !BrokenDown && m_action != null)
        {
            m_action.MoveNext();
        }
    }

    protected IEnumerator<bool> Action_SeekTarget()
    {
        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            // The timer starts from 0 in each fresh seek state. With m_shootTime 1 s and an
            // interval of 0.3 s, pulses come at least about 1.3 s apart.
            if (timer >= m_seekTargetInterval)
            {
                timer = 0f;
                SeekTarget();
            }
            yield return true;
        }
    }

    private void SeekTarget()
    {
        Collider[] array = Physics.OverlapSphere(Position, m_radius, StaticLayer.EnemyMask);
        if (array == null)
        {
            return;
        }
        bool flag = false;
        Collider[] array2 = array;
        foreach (Collider collider in array2)
        {
            flag = true;
            bool flag2 = false;
            List<Buff> allBuff = collider.transform.root.GetComponent<Enemy>().GetAllBuff();
            foreach (Buff item in allBuff)
            {
                if (item is DecelerateBuff)
                {
                    DecelerateBuff decelerateBuff = item as DecelerateBuff;
                    // An enemy that is already slowed has its existing slow restarted rather than
                    // a second one stacked. A new buff is added only when none was found.
                    decelerateBuff.Elapsed = 0f;
                    flag2 = true;
                }
            }
            if (!flag2)
            {
                DecelerateBuff decelerateBuff2 = new DecelerateBuff();
                decelerateBuff2.Elapsed = 0f;
                decelerateBuff2.Duration = m_ReduceTime;
                decelerateBuff2.Percent = m_SlowRate;
                DecelerateBuff buff = decelerateBuff2;
                collider.transform.root.GetComponent<Enemy>().AddBuff(buff);
            }
        }
        if (flag)
        {
            m_fireEffect.Play(-1);
            if (null != m_sendSound)
            {
                audio.PlayOneShot(m_sendSound);
            }
            ConsumeCapacity();
            // Replacing m_action here leaves this iterator waiting at its yield, and it is never
            // stepped again.
            SwitchAction(Action_Idle());
        }
    }

    protected IEnumerator<bool> Action_Idle()
    {
        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer >= m_shootTime)
            {
                break;
            }
            yield return true;
        }
        timer = 0f;
        // After the switch this iterator ends, and Update ignores the false that MoveNext returns.
        SwitchAction(Action_SeekTarget());
    }

    protected virtual void SwitchAction(IEnumerator<bool> action)
    {
        m_action = action;
    }

    public override void DestroySelf()
    {
        base.DestroySelf();
    }

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);
        Weapon.ModifyProperty(dic, "ReduceTime", ref m_ReduceTime);
        Weapon.ModifyProperty(dic, "SlowRate", ref m_SlowRate);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(base.transform.position, m_radius);
    }
}
