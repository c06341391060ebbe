/*
 * An enemy with a charge skill. A coroutine started in Awake waits a random cooldown between
 * m_fCoolMin and m_fCoolMax, then, if there is a target, enters the skill state. SkillProcess
 * plays a wind-up, lets Update drive the pawn forward at m_fSpeed for m_fDistance / m_fSpeed
 * seconds, and plays a recovery. During the charge, collisions damage pawns that are hit; striking
 * scene geometry or a non-enemy, non-player pawn ends it early through SkillBackProcess. Clear on
 * State_Skill_StrongMan calls Reset, which clears the flags.
 */
using System.Collections;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

public class StrongMan : Enemy
{
    public AudioClip m_SkillingAudio = null;
    public AudioClip m_SkillBackAudio = null;
    public GameObject m_objZhunangji = null;

    private State_Skill_StrongMan SkillStateStrongMan = new State_Skill_StrongMan();
    protected State_SkillBack SkillBackState = new State_SkillBack();

    public float m_fCoolMin = 5;
    public float m_fCoolMax = 9;
    float fLastCoolTime = 0;

    public float m_fSpeed = 5;
    public float m_fDistance = 10;
    public float m_fDamage = 10;

    bool m_bInSkill = false;
    bool m_bInMoving = false;

    private RootMotion m_rm;
    #region SetupMyself
    protected void Awake()
    {
        base.Awake();
        StartCoroutine(SkillDetectProcess());
        m_rm = GetComponent<RootMotion>();

        // Clear calls sm.Reset, so the state needs this back reference.
        SkillStateStrongMan.sm = this;
    }

    protected void Update()
    {
        base.Update();

        if (m_bInSkill && m_bInMoving)
        {
            // Moves m_fSpeed units per second along the pawn's facing, in world space. With speed
            // 5 and distance 10 the charge lasts 2 s.
            Vector3 v = Vector3.forward * m_fSpeed * Time.deltaTime;
            v = transform.TransformDirection(v);
            transform.Translate(v, Space.World);
        }
    }
    #endregion
    #region SpecialSkill

    private IEnumerator SkillDetectProcess()
    {
        // The cooldown is uniform between min and max; with 5, 9 and Random.value 0.25 it is 6 s.
        float fCurrCoolTime = m_fCoolMin + (m_fCoolMax - m_fCoolMin) * Random.value;
        fLastCoolTime = Time.time;
        while (true)
        {
            while (Time.time - fLastCoolTime < fCurrCoolTime)
            {
                yield return null;
            }
            if (AttackTarget == null || AttackTarget.Equals(null))
            {
                // Without a target, the timer restarts with the same length, so the check repeats
                // after another full cooldown.
                fLastCoolTime = Time.time;
                continue;
            }
           

            // Hp at or below zero ends the coroutine for good.
            if (Hp <= 0)
            {
                break;
            }
            fLastCoolTime = Time.time;
            fCurrCoolTime = m_fCoolMin + (m_fCoolMax - m_fCoolMin) * Random.value;

            SetState(SkillStateStrongMan, SkillProcess());
        }
    }

    protected IEnumerable SkillProcess()
    {
        StopNav();
        m_bInSkill = true;
        // Hurt animations are suppressed for the whole charge and turned back on at the end.
        m_bNoPlayHurtAnim = true;
        AnimController.CrossFade("Sprint_BG", 0.3f, PlayMode.StopAll);

        while (AnimController.IsPlaying("Sprint_BG"))
        {
            yield return null;
        }
        AnimController.Play("Sprint_ID");        
        audio.PlayOneShot(m_SkillingAudio);

        float fTime = m_fDistance / m_fSpeed;
        m_bInMoving = true;
        while (fTime > 0)
        {
            yield return null;
            fTime -= Time.deltaTime;
        }
        m_bInMoving = false;
        AnimController.Play("Sprint_ED");
        while (AnimController.IsPlaying("Sprint_ED"))
        {
            yield return null;
        }

        m_bInSkill = false;
        m_bInMoving = false;
        m_bNoPlayHurtAnim = false;
        // The cooldown counts from the end of the charge, not its start.
        fLastCoolTime = Time.time;

        SetDefaultState();
    }

    /// <summary>
    /// Used when a charge hits something solid. It clears the charge flags and restarts the
    /// cooldown, plays Sprint_ED2 with m_objZhunangji shown and the skill-back sound, then returns
    /// to the default state.
    /// </summary>
    protected IEnumerable SkillBackProcess()
    {
        m_bInSkill = false;
        m_bInMoving = false;
        m_bNoPlayHurtAnim = false;
        fLastCoolTime = Time.time;

        AnimController.Play("Sprint_ED2");
        m_objZhunangji.SetActive(true);
        audio.PlayOneShot(m_SkillBackAudio);

        while (AnimController.IsPlaying("Sprint_ED2"))
        {
            yield return null;
        }

        SetDefaultState();
    }
    #endregion
    #region OverrideBullsh
    /// <summary>
    /// Collisions matter only during a charge.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (!m_bInSkill)
        {
            return;
        }
        Pawn pawn = collision.transform.root.GetComponent<Pawn>();
        if (null != pawn)
        {
            // Teammates on the enemy layer are passed through without damage or stopping.
            if (collision.gameObject.layer == StaticLayer.Enemy && InSameTeam(pawn.Team))
            {
                return;
            }
            IAttackTarget target = pawn as IAttackTarget;
            if (target != null)
            {
                target.TakeDamage(this, m_attackPower, null, Vector3.zero);
            }
            // Hitting the player also calls FlashWeapon on the player's FPS layer.
            if (collision.gameObject.layer == StaticLayer.Player)
            {
                Level.Instance.Player.m_layerFps.FlashWeapon();
            }
            // A pawn on any layer other than enemy or player takes damage and also ends the
            // charge.
            if (collision.gameObject.layer != StaticLayer.Enemy && collision.gameObject.layer != StaticLayer.Player)
            {
                // m_bInSkill is cleared first so that further collisions are ignored once the
                // charge has ended.
                m_bInSkill = false;
                m_rm.Reset("Sprint_ED2");
                SetState(SkillBackState, SkillBackProcess());
            }
        }
        else
        {
            if (collision.gameObject.layer == StaticLayer.Scene)
            {
                // The scene object named Pre_Dock_Grond is ignored so the charge continues over
                // it. Any other scene hit, or a non-pawn object on another layer (which is also
                // logged), ends the charge.
                if (collision.gameObject.name == "Pre_Dock_Grond")
                {
                    return;
                }
            }
            else
            {
                Debuger.Log("OnCollisionEnter unknown = "+ collision.gameObject.name);
            }
            m_bInSkill = false;
            m_rm.Reset("Sprint_ED2");
            SetState(SkillBackState, SkillBackProcess());
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        print(string.Format("OnTriggerEnter {0}", c.transform.name));
    }

    /// <summary>
    /// Clears all skill flags, restarts the cooldown and hides m_objZhunangji;
    /// State_Skill_StrongMan.Clear calls it.
    /// </summary>
    public void Reset()
    {
        m_bInSkill = false;
        m_bInMoving = false;
        m_bNoPlayHurtAnim = false;
        fLastCoolTime = Time.time;
        m_objZhunangji.SetActive(false);
    }
    #endregion 

    class State_Skill_StrongMan : AiPawn.State_Skill
    {
        public StrongMan sm;

        public override void Clear()
        {
            base.Clear();
            sm.Reset();
        }
    }
    protected class State_SkillBack : AiPawn.StateBase
    {
        public State_SkillBack()
        {

        }
    }
}
