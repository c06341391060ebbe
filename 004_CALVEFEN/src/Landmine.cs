/*
 * Runs a mine that waits for m_disabledTime seconds and then checks every m_detectInterval seconds
 * for a living, unhidden enemy inside m_detectingRadius. When it finds one, it deals range damage
 * over m_damageRadius and removes itself with an explosion effect and sound. Its second material
 * blinks between its state color and black: green while waiting and red once armed.
 */
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

public class Landmine : Turret
{
    public float m_detectingRadius;

    public float m_damageRadius;

    public ParticleSystem m_explosionEffect;

    public AudioClip m_explosionSound;

    public AudioClip m_runSound;

    public AudioSource m_audioSource;

    public float m_disabledTime;

    public float m_detectInterval = 0.3f;

    private Transform m_detectingRange;

    private float m_lastDetectTime;

    private Color m_currentColor = Color.green;

    public override void ShowHint(bool show)
    {
        if (m_detectingRange != null)
        {
            m_detectingRange.gameObject.SetActive(show);
        }
    }

    public void PlayRunSound()
    {
        if (!(m_runSound == null))
        {
            m_audioSource.clip = m_runSound;
            m_audioSource.PlayDelayed(1.5f);
        }
    }

    protected void Awake()
    {
        base.Awake();
        if (!m_audioSource && audio)
        {
            m_audioSource = audio;
        }
        PlayRunSound();
        m_detectingRange = base.transform.Find("DetectingRange");
        m_detectingRange.localScale = new Vector3(m_detectingRadius * 2f, m_detectingRange.localScale.y, m_detectingRadius * 2f);
    }

    protected void Update()
    {
        base.Update();
        // PingPong runs t from 0 to 1 and back every 2 seconds, so the blink repeats on that
        // period.
        float t = Mathf.PingPong(Time.time, 1f);
        base.renderer.materials[1].color = Color.Lerp(m_currentColor, Color.black, t);
        if (m_disabledTime > 0f)
        {
            m_disabledTime -= Time.deltaTime;
            if (m_disabledTime <= 0f)
            {
                m_currentColor = Color.red;
            }
        }
        else
        {
            PlayRunSound();
            // The accumulator resets when a check runs, so each check happens on the first frame
            // at or past the interval.
            if (m_lastDetectTime >= m_detectInterval)
            {
                m_lastDetectTime = 0f;
                if (EnemyDetected())
                {
                    Explode();
                    m_audioSource.Stop();
                    // The mesh is hidden at once so the mine can't be seen while its removal and
                    // explosion run.
                    base.renderer.enabled = false;
                    DestroySelf(m_explosionEffect, m_explosionSound);
                }
            }
            else
            {
                m_lastDetectTime += Time.deltaTime;
            }
        }
    }

    private bool EnemyDetected()
    {
        return HitTest.CheckSphere(base.transform.position, m_detectingRadius, StaticLayer.EnemyMask, (Collider collider) => IsAttackableEnemy(collider));
    }

    private static bool IsAttackableEnemy(Collider collider)
    {
        Enemy component = collider.transform.root.GetComponent<Enemy>();
        // A collider whose root has no Enemy component never counts.
        return component && component.Hp > 0f && !component.IsHidden;
    }

    private void Explode()
    {
        Enemy.RangeDamage(this, base.transform.position, m_damageRadius, Team);
    }

    public override void ModifyProperties(Dictionary<string, float> dic)
    {
        base.ModifyProperties(dic);
        Weapon.ModifyProperty(dic, "damageRadius", ref m_damageRadius);
        // The range marker is sized only in Awake, so a detectingRadius changed here doesn't
        // rescale it.
        Weapon.ModifyProperty(dic, "detectingRadius", ref m_detectingRadius);
    }
}
