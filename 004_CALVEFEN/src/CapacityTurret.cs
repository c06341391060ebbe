/*
 * Adds ammunition-like capacity to a turret. Each shot subtracts m_CapacityConsumeOnce. When what
 * is left cannot pay for another shot, a second state machine in m_actionCapacity moves from idle
 * to filling. It is stepped once per Update, and filling takes m_CapacityFullTime seconds before
 * restoring full capacity at once. m_fShowCapacity is the value drawn on the optional bar, kept
 * apart from the real capacity so the bar can show refill progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class CapacityTurret : MechanicalTurret
{
    public float m_CapacityFullTime = 10;

    private float m_fCurrCapacity;
    protected float m_CapacityConsumeOnce = 1.0f;
    private bool m_bInAddCapacity = false;
    private float m_fCurrCapacityAdd;
    private IEnumerator<bool> m_actionCapacity;
    private ProgressBar m_CapacityBar;

    private float m_fMaxCapacity = 100;
    private float m_fShowCapacity = 0;

    public override void ShowHint(bool show)
    {
    }

    protected void Awake()
    {
        base.Awake();

        // Seconds left in the current refill; counts down from m_CapacityFullTime.
        m_fCurrCapacityAdd = m_CapacityFullTime;
        m_fCurrCapacity = m_fMaxCapacity;

        Transform slot = transform.Find("UISlotCapacity");
        if (slot)
        {
            m_CapacityBar = slot.GetComponent<UISlot>().Bar;
        }
    }

    protected void Start()
    {
        base.Start();

        m_fCurrCapacity = m_fMaxCapacity;
        m_fShowCapacity = m_fCurrCapacity;
        if (m_CapacityBar)
        {
            m_CapacityBar.MaxValue = m_fMaxCapacity;
        }
        if (m_CapacityBar)
        {
            m_CapacityBar.Value = m_fShowCapacity;
        }

        m_actionCapacity = ActionCapacity_Idle();
    }

    IEnumerator<bool> ActionCapacity_Idle()
    {
        while (true)
        {
            if (m_CapacityBar)
            {
                m_CapacityBar.Value = m_fShowCapacity;
            }

            if (!IsCapcityEnough())
            {
                m_bInAddCapacity = true;
                m_actionCapacity = ActionCapacity_Filling();
                yield break;
            }
            yield return true;
        }
    }

    IEnumerator<bool> ActionCapacity_Filling()
    {
        while (true)
        {
            if (m_CapacityBar)
            {
                m_CapacityBar.Value = m_fShowCapacity;
            }

            m_fCurrCapacityAdd -= Time.deltaTime;
            // Refill progress as a share of the maximum: with a 10 s fill and 7.5 s left, the bar
            // shows 25 of 100. Real capacity stays below the shot cost until the countdown ends.
            m_fShowCapacity = Mathf.Max(0, (1.0f - m_fCurrCapacityAdd / m_CapacityFullTime)) * m_fMaxCapacity;
            if (m_fCurrCapacityAdd <= 0)
            {
                m_fCurrCapacityAdd = m_CapacityFullTime;
                m_bInAddCapacity = false;
                m_fCurrCapacity = m_fMaxCapacity;
                m_fShowCapacity = m_fCurrCapacity;
                m_actionCapacity = ActionCapacity_Idle();
                yield break;
            }

            yield return true;
        }
    }

    protected void Update()
    {
        base.Update();

        if (m_actionCapacity != null)
        {
            m_actionCapacity.MoveNext();
        }
    }

    public bool IsCapcityEnough()
    {
        return m_fCurrCapacity >= m_CapacityConsumeOnce;
    }

    public bool IsInCapcityFilling()
    {
        return m_bInAddCapacity;
    }

    public void ConsumeCapacity()
    {
        m_fCurrCapacity -= m_CapacityConsumeOnce;
        m_fShowCapacity = m_fCurrCapacity;
    }

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);

        // After the Capacity property is applied, the turret is topped up to the new maximum.
        CALVEFEN.Weapon.ModifyProperty(dic, "Capacity", ref m_fMaxCapacity);
        m_fCurrCapacity = m_fMaxCapacity;
    }

    /// <summary>
    /// Calls are dropped at compile time unless the DEBUG symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    protected void DebugPrintTurret(string text)
    {
        print(string.Format("[{0}] {1}", name, text));
    }
}
