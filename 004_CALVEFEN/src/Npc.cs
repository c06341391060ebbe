/*
 * Drives a player-team AI companion. It walks a chain of waypoints and pauses at NpcWayPoints that
 * have a stay time. While base.TargetChanged is true, it scans for the nearest living, visible
 * Enemy every m_seekEnemyInterval seconds and switches to attacking it. States are enumerables
 * handed to AiPawn.SetState, and SetDefaultState picks cruising or a continued attack from
 * TargetChanged. An attack plays an animation, while OnPostAttack fires the muzzle effects and
 * sound. Damage is refused while Protected, and death hides the object after the death animation,
 * waiting at least two seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Npc : AiPawn, IAttackTarget, IProtectTarget, IEnemyTarget
{
    /// <summary>
    /// Muzzle effects for two gun sockets, plus clips from which Sound picks one at random for each
    /// shot.
    /// </summary>
    [Serializable]
    public class FireEffect
    {
        public CALVEFEN.SocketedEffect m_gun1;
        public CALVEFEN.SocketedEffect m_gun2;
        public AudioClip[] m_sound;
        public AudioClip Sound
        {
            get
            {
                return CALVEFEN.RandomHelper.Element(this.m_sound);
            }
        }
    }
    public Npc.FireEffect m_fireEffect;

    public int m_priority;
    public float m_seekRadius;

    public float m_seekEnemyInterval;

    public Transform m_shieldSocket; // 防御罩插槽

    private bool m_arrived;

    private float m_seekTimer;

    private NpcWayPoint m_stayWayPoint;

    private float m_stayBeginningTime;

    /// <summary>
    /// Forces the player team and requires a seek radius larger than the attack radius. For
    /// example, seek 8 against attack 10 throws. An AudioSource is added if missing so OnPostAttack
    /// always has one to play through.
    /// </summary>
    protected void Awake()
    {
        base.Awake();
        base.m_team = Team.Player;
        if (this.m_seekRadius <= this.m_attackRadius)
        {
            throw new InvalidOperationException(string.Format("Game object '{0}': seekRadius({1}) <= attackRadius ({2})", base.name, this.m_seekRadius, this.m_attackRadius));
        }
        if (!base.audio)
        {
            base.gameObject.AddComponent<AudioSource>();
        }
        this.Invincible = false;
    }

    /// <summary>
    /// The new maximum is truncated: 150 × 1.5 = 225, and 100 × 0.333 = 33. Current HP is reset to
    /// that maximum. Repeated calls compound on the already-scaled values.
    /// </summary>
    public void ModifyProperties(float hpFactor, float attackPowerFactor)
    {
        this.m_maxHp = (int)((float)this.m_maxHp * hpFactor);
        this.SetHp(this.m_maxHp);
        this.m_attackPower *= attackPowerFactor;
    }

    protected override void SetDefaultState()
    {
        if (base.TargetChanged)
        {
            base.SetState(AiPawn.CruiseState, this.CruiseProcess(), null);
        }
        else
        {
            base.SetState(AiPawn.AttackState, this.ContinueToAttackProcess(), null);
        }
    }

    /// <summary>
    /// The timer only accumulates while TargetChanged holds. It resets after each scan whether or
    /// not an enemy was found, so an interval of 0.5 gives two scans a second.
    /// </summary>
    protected void Update()
    {
        base.Update();
        if (base.TargetChanged)
        {
            this.m_seekTimer += Time.deltaTime;
            if (this.m_seekTimer >= this.m_seekEnemyInterval)
            {
                Enemy enemy = this.SeekEnemy();
                if (enemy)
                {
                    base.SetState(AiPawn.AttackState, this.AttackProcess(enemy), null);
                }
                this.m_seekTimer = 0f;
            }
        }
    }

    /// <summary>
    /// This has no yield, so it runs eagerly: a missing target throws inside SetDefaultState rather
    /// than on the first step. The Equals(null) test also catches a target that compares equal to
    /// null while the reference is still set.
    /// </summary>
    protected IEnumerable ContinueToAttackProcess()
    {
        if (null == base.AttackTarget || base.AttackTarget.Equals(null))
        {
            throw new ArgumentNullException("No attack target set");
        }
        return this.AttackProcess(base.AttackTarget);
    }

    /// <summary>
    /// Before walking on, it finishes a stay that an earlier state change interrupted. The
    /// remaining time is measured from the original m_stayBeginningTime, which survives because the
    /// fields are only cleared after the wait.
    /// </summary>
    protected override IEnumerable CruiseProcess()
    {
        if (this.m_stayWayPoint && this.m_stayWayPoint)
        {
            this.AnimController.CrossFade("Idle", 0.3f);
            while (Time.time - this.m_stayBeginningTime < this.m_stayWayPoint.m_stayTime)
            {
                yield return null;
            }
            this.m_stayWayPoint = null;
        }
        while (base.NextWayPoint)
        {
            Vector3 pos = base.NextWayPoint.transform.position;
            // Runs the move to completion, yielding one frame per step.
            IEnumerator steps = base.MoveToProcess(pos, 0f, true, false).GetEnumerator();
            while (steps.MoveNext())
            {
                yield return null;
            }
            this.m_stayWayPoint = null;
            NpcWayPoint stayPoint = base.NextWayPoint as NpcWayPoint;
            if (stayPoint && stayPoint)
            {
                // Every NpcWayPoint reached is checked in, whatever its stay time.
                stayPoint.CheckIn();
                if (stayPoint.m_stayTime > 0f)
                {
                    this.m_stayWayPoint = stayPoint;
                    this.m_stayBeginningTime = Time.time;
                }
            }
            // Advancing before the wait means an interrupted stay resumes and then moves on,
            // rather than walking back to the same waypoint.
            base.NextWayPoint = base.NextWayPoint.Next;
            if (this.m_stayWayPoint && this.m_stayWayPoint)
            {
                this.AnimController.CrossFade("Idle", 0.3f);
                while (Time.time - this.m_stayBeginningTime < this.m_stayWayPoint.m_stayTime)
                {
                    yield return null;
                }
                this.m_stayWayPoint = null;
            }
        }
        // Reached once NextWayPoint is missing, which marks the NPC as arrived.
        this.OnPostCruise();
        yield break;
    }

    protected override void OnPostCruise()
    {
        this.AnimController.CrossFade("Idle", 0.3f);
        this.m_arrived = true;
    }

    /// <summary>
    /// Keeps the enemy with the smallest 2D distance among those whose root has an Enemy that is
    /// neither dead nor hidden. The distance starts at float.MaxValue, so any valid enemy wins, and
    /// null is returned when none qualify.
    /// </summary>
    private Enemy SeekEnemy()
    {
        IEnumerable<Collider> enemyColliders = CALVEFEN.HitTest.OverlapSphere_UniqueObject(base.transform.position, this.m_seekRadius, CALVEFEN.StaticLayer.EnemyMask);
        Enemy result = null;
        float distance = 3.40282347E+38f;
        foreach (Collider item in enemyColliders)
        {
            Enemy enemy = item.transform.root.GetComponent<Enemy>();
            if (!enemy || enemy.IsDied || enemy.IsHidden)
            {
                continue;
            }
            float tempDistance = AiPawn.Distance2D(enemy.transform.position, base.transform.position);
            if (tempDistance < distance)
            {
                result = enemy;
                distance = tempDistance;
            }
        }
        return result;
    }

    protected override void AttackOnce()
    {
        // Only starts the animation; the shot's sound and effects come in OnPostAttack.
        AnimController.Play("Attack");
    }

    public override void OnPostAttack()
    {
        base.audio.PlayOneShot(m_fireEffect.Sound);
        this.m_fireEffect.m_gun1.Play();
        this.m_fireEffect.m_gun2.Play();
    }

    public override bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
    {
        // While protected, damage is refused and reported as not taken, without reaching the base
        // handling.
        if (Protected)
        {
            return false;
        }
        return base.TakeDamage(Instigator, attackPower, part, point);
    }

    public bool Arrived
    {
        get
        {
            return this.m_arrived;
        }
    }

    protected void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.DrawWireSphere(base.transform.position, this.m_seekRadius);
    }



    protected override void OnDeath()
    {
        // The death animation's length is used as the hide delay.
        base.SetState(AiPawn.DeathState, this.HideProcess(this.PlayDeathAnimation()), null);
    }

    protected IEnumerable HideProcess(float delayTime)
    {
        // The wait is at least two seconds: a 1.2 s animation waits 2 s and a 3.5 s one waits 3.5
        // s. Yielding before the decrement guarantees at least one frame.
        float timer = Mathf.Max(delayTime, 2f);
        while (timer > 0f)
        {
            yield return null;
            timer -= Time.deltaTime;
        }
        base.gameObject.SetActive(false);
        yield break;
    }

    #region IAttackTarget Members

    public int MaxHp
    {
        get { return this.m_maxHp; }
    }

    public int Priority
    {
        get { return this.m_priority; }
    }

    #endregion

    #region IProtectTarget Members

    public Transform ShieldSocket
    {
        get { return this.m_shieldSocket; }
    }

    public CALVEFEN.Gui.GuiBloodBar ScreenHint { get; set; }

    public bool Protected { get; set; }

    #endregion

    /// <summary>
    /// Restores full HP and drops the target. It marks the cruise state before letting
    /// SetDefaultState choose the next state.
    /// </summary>
    public override void RestoreHp()
    {
        this.SetHp(this.m_maxHp);
        this.AttackTarget = null;
        this.m_state = AiPawn.CruiseState;
        this.SetDefaultState();
    }

    public bool Invincible { get; set; }

    /// <summary>
    /// Explicit interface member that forwards to the inherited HpPercent.
    /// </summary>
    float IEnemyTarget.HpPercent
    {
        get { return this.HpPercent; }
    }
}
