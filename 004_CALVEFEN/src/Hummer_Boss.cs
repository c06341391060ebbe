/*
 * Drives a boss enemy with two separate attacks: a laser skill, gated by a cooldown, that runs
 * through Update and an AI skill state, and a turret gun run by three endless coroutines started
 * in Awake. The laser path waits out a random cooldown, scans for the first non-allied pawn, then
 * hands SkillProcess to SetState. SkillProcess charges while turning the body, deals periodic
 * sphere damage, and then restores the default state. The gun coroutines share m_pawn: the search
 * sets or clears it, the aim turns the gun toward it within pitch limits, and the fire step
 * raycasts from the muzzle. Both attack powers are scaled once by the level's enemy attack factor.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Game/Enemy/Hummer_Boss")]
public class Hummer_Boss : Enemy
{
    [System.Serializable]
    public class LaserInfo
    {
        public GameObject juqi;
        public GameObject guangchu;
         
        public float seekInterval = 0.5f;
        public float seekDistance = 8.0f;
        public float minCoolTime = 8.0f;
        public float maxCoolTime = 10.0f;
        public float attackInterval = 0.5f;
        public float attackRadius = 1.0f;
        public float attackDistance = 5.0f;
        public float attackLifetime = 5.0f;
        public float attackPower = 0.1f;
        public float rotationSpeed = 100f;
    }
     
    /// <summary>
    /// Skill state for the laser. When the state is cleared it also calls the boss's Reset, which
    /// hides the laser effects and restarts the cooldown.
    /// </summary>
    private class State_Skill_Cannon : AiPawn.State_Skill
    {
        public Hummer_Boss sm;
         
        public override void Clear()
        {
            base.Clear();
            sm.Reset();
        }
    }
     

    [System.Serializable]
    public class GunInfo
    {
        public Transform Gun;
        public Transform Muzzle;
         
        public AudioClip attackAudio;
        public CALVEFEN.SocketedEffect fireEffect;
        public CALVEFEN.SocketedEffect tailEffect;
         
        public float seekInterval = 0.5f;
        public float seekDistance = 8.0f;
        public float attackPower = 0.1f;
        public float attackInterval = 0.3f;
        public float attackDistance = 10f;
        public float rotationSpeed = 360f;
        public float rotationMaxUp = 20f;
        public float rotationMaxDown = 20f;
        public float hitChance = 0.5f;
    }

    public Transform LightAttackPoint;
    public Transform CenterPoint;

    float currSeekInterval = 0.5f;
    /// <summary>
    /// Laser cooldown length in seconds. Awake replaces the initial 99 with a value picked once
    /// between minCoolTime and maxCoolTime, and it is not re-rolled after each cast.
    /// </summary>
    float fCurrCoolTime = 99f;
    /// <summary>
    /// Time the current cooldown started; Update compares Time.time minus this against
    /// fCurrCoolTime.
    /// </summary>
    float fLastCoolTime;

    public CALVEFEN.SocketedEffect m_fireEffect;

    State_Skill_Cannon SkillStateCannon = new State_Skill_Cannon();

    /// <summary>
    /// Restores the idle laser state: the cooldown restarts from now, hurt animations play again,
    /// and both laser effect objects are hidden.
    /// </summary>
    public void Reset()
    {
        fLastCoolTime = Time.time;
        m_bNoPlayHurtAnim = false;

        m_LaserInfo.juqi.SetActive(false);
        m_LaserInfo.guangchu.SetActive(false);
    }

    // Use this for initialization
    protected new void Awake()
    {
        base.Awake();

        SkillStateCannon.sm = this;

        // Example: min 8, max 10 and Random.value 0.25 give 8 + 2 * 0.25 = 8.5 seconds.
        fCurrCoolTime = m_LaserInfo.minCoolTime + (m_LaserInfo.maxCoolTime - m_LaserInfo.minCoolTime) * Random.value;
        fLastCoolTime = Time.time;

        currSeekInterval = m_LaserInfo.seekInterval;

        m_gunInfo.attackPower *= Level.Instance.EnemyAttackPowerFactor;
        m_LaserInfo.attackPower *= Level.Instance.EnemyAttackPowerFactor;

        // These loop for the lifetime of this component, whether or not the laser skill is
        // running.
        StartCoroutine(GunSearchProcess());
        StartCoroutine(GunAimProcess());
        StartCoroutine(GunFireProcess());
    }

    // Update is called once per frame
    protected new void Update()
    {
        base.Update();

        // Nothing is searched until the cooldown has elapsed, and a dead boss never starts the
        // skill.
        if (Time.time - fLastCoolTime < fCurrCoolTime)
            return;

        if (Hp <= 0)
            return;

        // Countdown timer: the scan runs once currSeekInterval drops below zero and then resets,
        // so scans are at least seekInterval apart.
        if (currSeekInterval < 0)
        {
            currSeekInterval = m_LaserInfo.seekInterval;

            Collider[] colliders = Physics.OverlapSphere(CenterPoint.position, m_LaserInfo.seekDistance, CALVEFEN.StaticLayer.NoSceneMask);
            
            foreach (Collider c in colliders)
            {
                // Pawns are looked up on the collider's root object. Only Enemy pawns are checked
                // for team, so any other pawn counts as a target.
                Pawn p = c.transform.root.GetComponent<Pawn>();
                if (p == null)
                    continue;
                
                Enemy e = p as Enemy;
                if (e && InSameTeam(e.Team))
                    continue;

                // Pushes the cooldown start far into the future so Update cannot trigger the skill
                // again while it runs. SkillProcess or Reset later sets it back to the current
                // time.
                fLastCoolTime = Time.time + 999;
                SetState(SkillStateCannon, SkillProcess(c.transform.root));
                
                break;
            }
        }
        else
        {
            currSeekInterval -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Coroutine body for the laser skill, passed to SetState. It runs three phases: the charge
    /// clip while turning to face the target, a firing phase lasting attackLifetime seconds, and
    /// the end clip.
    /// </summary>
    protected IEnumerable SkillProcess(Transform target)
    {
        // Hurt animations are suppressed so they do not interrupt the skill clips.
        m_bNoPlayHurtAnim = true;

        StopNav();
        m_LaserInfo.juqi.SetActive(true);
        m_LaserInfo.guangchu.SetActive(true);

        AnimController.Play("Skill_BG");

        while (AnimController.IsPlaying("Skill_BG"))
        {
            // The target is read again each frame; if it no longer has a Pawn, the body simply
            // stops turning.
            Pawn p = target.GetComponent<Pawn>();
            if (null != p)
            {
                Vector3 targetPosition = p.AttackPoint;
                // Heights are zeroed so the body turns only around the vertical axis.
                Quaternion dest = Quaternion.LookRotation(new Vector3(targetPosition.x, 0, targetPosition.z) - new Vector3(transform.position.x, 0, transform.position.z));
                AimSelf(dest);
            }

            yield return null;
        }

        AnimController.Play("Skill_ID");

        // Starting below zero makes the first damage test happen on the first firing frame; later
        // tests come about attackInterval apart.
        float attackInterval = -1f;
        float lifetime = m_LaserInfo.attackLifetime;

        while (lifetime > 0)
        {
            if (attackInterval < 0)
            {
                // Sweeps a sphere of attackRadius forward from LightAttackPoint for up to
                // attackDistance. Every non-allied pawn found takes attackPower on each test.
                RaycastHit[] hits = CALVEFEN.HitTest.TestSphere(LightAttackPoint.position, transform.forward, m_LaserInfo.attackRadius, m_LaserInfo.attackDistance, CALVEFEN.StaticLayer.NoSceneMask);
                if (hits != null)
                {
                    foreach (RaycastHit h in hits)
                    {
                        Pawn p = h.transform.root.GetComponent<Pawn>();
                        if (null != p && !InSameTeam(p.Team))
                        {
                            p.TakeDamage(this, m_LaserInfo.attackPower, null, Vector3.zero);
                        }
                    }
                }

                attackInterval = m_LaserInfo.attackInterval;
            }
            else
            {
                attackInterval -= Time.deltaTime;
            }

            yield return null;

            lifetime -= Time.deltaTime;
        }

        AnimController.Play("Skill_ED");

        while (AnimController.IsPlaying("Skill_ED"))
        {
            yield return null;
        }
        // On normal completion, hurt animations are restored and a fresh cooldown starts before
        // the boss returns to its default state.
        m_bNoPlayHurtAnim = false;
        fLastCoolTime = Time.time;

        SetDefaultState();
    }

    public GunInfo m_gunInfo;

    /// <summary>
    /// Current gun target, shared by the search, aim and fire coroutines. While it is null the gun
    /// neither turns nor fires.
    /// </summary>
    private Pawn m_pawn = null;

    private IEnumerator GunSearchProcess()
    {
        float time = m_gunInfo.seekInterval;
        while (true)
        {
            if (time < 0)
            {
                time = m_gunInfo.seekInterval;
                GunSearch();
            }
            else
            {
                time -= Time.deltaTime;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Picks the first non-allied pawn within seekDistance of CenterPoint, in the order
    /// OverlapSphere returns them, and clears the target when none is found.
    /// </summary>
    private void GunSearch()
    {
        Collider[] colliders = Physics.OverlapSphere(CenterPoint.position, m_gunInfo.seekDistance, CALVEFEN.StaticLayer.NoSceneMask);
        bool b = false;
        foreach (Collider c in colliders)
        {
            Pawn p = c.transform.root.GetComponent<Pawn>();
            // As in the laser search, a collider without a Pawn is skipped.
            if (p == null)
                continue;
            Enemy e = p as Enemy;
            if (e && InSameTeam(e.Team))
                continue;

            b = true;
            m_pawn = p;
            break;
        }

        if (!b)
        {
            m_pawn = null;
        }
    }

    private IEnumerator GunFireProcess()
    {
        float interval = m_gunInfo.attackInterval;
        while (true)
        {
            if (interval < 0)
            {
                interval = m_gunInfo.attackInterval;
                GunFire();
            }
            else
            {
                interval -= Time.deltaTime;
            }

            yield return null;
        }
    }

    /// <summary>
    /// m_pawn only gates firing. The shot hits whatever the muzzle ray reaches first within
    /// attackDistance, which may be a different pawn.
    /// </summary>
    private void GunFire()
    {
        if (null == m_pawn)
            return;

        RaycastHit hitInfo;
        bool b = Physics.Raycast(m_gunInfo.Muzzle.position, m_gunInfo.Muzzle.forward, out hitInfo, m_gunInfo.attackDistance);
        if (b)
        {
            print(string.Format("hit {0}", hitInfo.transform.root.name));

            Pawn p = hitInfo.transform.root.GetComponent<Pawn>();
            if (null == p)
                return;

            if (null != p)
            {
                if (InSameTeam(p.Team))
                    return;
            }

            // Sound and effects play for every shot that reaches a non-allied pawn, but damage
            // lands only with probability hitChance; with 0.5, about half the shots deal
            // attackPower.
            audio.PlayOneShot(m_gunInfo.attackAudio);
            m_gunInfo.fireEffect.Play();
            m_gunInfo.tailEffect.Play();

            if (Random.value <= m_gunInfo.hitChance)
            {
                p.TakeDamage(this, m_gunInfo.attackPower, null, Vector3.zero);
            }
        }
    }

    private IEnumerator GunAimProcess()
    {
        while (true)
        {
            GunAim();

            yield return null;
        }
    }

    private void GunAim()
    {
        if (null == m_pawn)
            return;

        Quaternion dest = Quaternion.LookRotation(m_pawn.AttackPoint - m_gunInfo.Gun.position);
        dest = ClampRotation(dest);
        Aim(dest);
    }

    /// <summary>
    /// DeltaAngle maps the pitch from 0..360 into -180..180, so 330 becomes -30. With rotationMaxUp
    /// 20 that is clamped to -20, and negative pitch tilts up in Unity. Roll is dropped.
    /// </summary>
    private Quaternion ClampRotation(Quaternion rot)
    {
        Vector3 rtEuler = rot.eulerAngles;
        rtEuler.x = Mathf.Clamp(Mathf.DeltaAngle(0, rtEuler.x), -m_gunInfo.rotationMaxUp, m_gunInfo.rotationMaxDown);

        rtEuler.z = 0.0f;

        return Quaternion.Euler(rtEuler);
    }

    /// <summary>
    /// Turns the gun at most rotationSpeed * deltaTime degrees per frame and returns true once it
    /// faces dest. Example: speed 360 and a 0.02 s frame allow 7.2 degrees; with 36 degrees left,
    /// Lerp moves a fraction 0.2 of the way.
    /// </summary>
    private bool Aim(Quaternion dest)
    {
        if (m_gunInfo.Gun.rotation == dest)
            return true;

        float diff = Quaternion.Angle(m_gunInfo.Gun.rotation, dest);
        if (diff == 0.0f)
            return true;

        float maxDegreesDelta = m_gunInfo.rotationSpeed * Time.deltaTime;
        if (maxDegreesDelta >= diff)
        {
            m_gunInfo.Gun.rotation = dest;
            return true;
        }

        m_gunInfo.Gun.rotation = Quaternion.Lerp(m_gunInfo.Gun.rotation, dest, maxDegreesDelta / diff);
        return false;
    }

    /// <summary>
    /// Steps the same way as Aim, but turns the whole body around the vertical axis only, at the
    /// gun's rotationSpeed.
    /// </summary>
    private bool AimSelf(Quaternion dest)
    {
        Vector3 destVec = new Vector3(0, dest.eulerAngles.y, 0);
        Quaternion newDest = Quaternion.Euler(destVec);
        if (transform.rotation == newDest)
            return true;

        float diff = Quaternion.Angle(transform.rotation, newDest);
        if (diff == 0.0f)
            return true;

        float maxDegreesDelta = m_gunInfo.rotationSpeed * Time.deltaTime;
        if (maxDegreesDelta >= diff)
        {
            transform.rotation = newDest;
            return true;
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, dest, maxDegreesDelta / diff);
        return false;
    }

    public LaserInfo m_LaserInfo;



}
