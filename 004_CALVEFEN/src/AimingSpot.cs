/*
 * Models crosshair spread as a float force that each shot raises and that decays after a delay,
 * mapped to an index into a table of sight icon names. FireProcess adds the current gun's per-shot
 * gain and restarts the delay. Update counts the delay down, then takes force off each frame.
 * GuiProc pushes the chosen icon and a red or white colour to the FPS menu. Initialize must run
 * before firing, because FireProcess reads the gun view it stores.
 */
using System;
using UnityEngine;

/// <summary>
/// 准星扩散.
/// </summary>
[Serializable]
public class AimingSpot
{
    public float m_decayForcePerSecond;


    /// <summary>
    /// Icon names indexed by the truncated force. There are 23 entries, so the top band starts at
    /// index 21 and the last valid index is 22.
    /// </summary>
    private static readonly string[] SightIconArray = new[]
    {
        "21",
        "20",
        "19",
        "18",
        "17",
        "16",
        "15",
        "14",
        "13",
        "12",

        "10",
        "09",
        "08",
        "07",
        "06",
        "05",
        "04",
        "03",
        "02",
        "01",
        
        "02",
        "03",
        "04"

    };

    private GunView m_gunView;

    private int m_currentSpotIndex;

    private float m_currentForce;

    private float m_decayForceTime;

    private bool m_bAimed;

    public void Initialize(GunView gunView)
    {
        m_gunView = gunView;
         if (Level.Instance.GetFpsMenu() != null) {
            Level.Instance.GetFpsMenu().SightIcon = string.Empty;
            Level.Instance.GetFpsMenu().SightScaleX = 1.45f;
            Level.Instance.GetFpsMenu().SightScaleY = 1.45f;
        }
    }

    public bool IsAimed()
    {
        return m_bAimed;
    }

    public void Update()
    {
        if (m_decayForceTime > 0f)
        {
            m_decayForceTime -= Time.deltaTime;
        }

        if (m_decayForceTime <= 0f && m_currentForce > 0f)
        {
            UpdateRecoilForce(-m_decayForcePerSecond * Time.deltaTime);
        }
    }

    public void GuiProc() {
        if (Level.Instance.GetFpsMenu() == null) return;
        if (m_bAimed) {
            Level.Instance.GetFpsMenu().SightColor = Color.red;
        } else {
            Level.Instance.GetFpsMenu().SightColor = Color.white;
        }
        if (Level.Instance.GetFpsMenu().SightIcon != SightIconArray[this.m_currentSpotIndex]) {
            Level.Instance.GetFpsMenu().SightIcon =  SightIconArray[this.m_currentSpotIndex];
        } 
    }

    public void FireProcess()
    {
        UpdateRecoilForce(m_gunView.CurrentGun.m_gainForcePerShot);

        m_decayForceTime = m_gunView.CurrentGun.m_decayForceDelay;
    }

    public void ReloadProcess()
    {
        m_currentForce = 0f;
        m_currentSpotIndex = 0;
    }

    public void AimEnemyProcess(bool bAimed)
    {
        m_bAimed = bAimed;
    }

    /// <summary>
    /// Adds delta to the force and takes the truncated force as the icon index, clamped at 0 from
    /// below. Example: force 20.5 plus a shot gain of 1 gives 21.5, so the index is 21 and reaches
    /// the top band. A rise then picks index 22 or 21, since integer Random.Range excludes 2, and
    /// the force is snapped to that index so it cannot grow further.
    /// </summary>
    private void UpdateRecoilForce(float delta)
    {
        m_currentForce += delta;
        int index = (int)m_currentForce;
        if (index < 0)
        {
            index = 0;
        }

        if (index >= SightIconArray.Length - 2)
        {
            if (delta > 0f)
            {
                index = SightIconArray.Length - 1 - UnityEngine.Random.Range(0, 2);
            }
            if (index >= SightIconArray.Length)
            {
                index = SightIconArray.Length - 1;
            }
            m_currentForce = index;
        }
        m_currentSpotIndex = index;
    }
}
