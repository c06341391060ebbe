/*
 * A player-team fence that enemies can attack and that slowly heals while the level's player
 * stands nearby. Each frame, Update counts down a one-second timer while the player is within
 * range and adds a fixed fraction of max HP when the timer runs out. The timer resets whenever the
 * player leaves range. On death the fence spawns a destroy effect, plays a sound and schedules its
 * own destruction after the effect's duration. It also marks itself dead, so OnDisable then leaves
 * the destroy model in its place.
 */
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public class Fence : Pawn, IAttackTarget, IEnemyTarget
{
    #region 成员
    public SocketedEffect m_RecoverEffect;          //回复特效
    public ParticleSystem m_destroyEffect;          //销毁特效
    public AudioClip m_destroySound;                //销毁音效
    public Object m_destroyModel;                    //销毁模型
    public float m_AffectRange = 5f;                //生效范围
    public float m_EntityRadius = 0.5f;             //实体半径
    public float m_RecoverHpPercent = 0.1f;         //血量百分比
    public Vector3 m_DestroyPosition = new Vector3();   //销毁位置

    private bool m_bAlive = true;                   //存活
    /// <summary>
    /// Countdown to the next heal tick, reset to one second whenever a tick fires or the player
    /// leaves range.
    /// </summary>
    private float m_fRecoverTime = 1f;              //回复时间
    #endregion

    #region 方法
    public Vector3 Position
    {
        get { return transform.position; }
    }

    public float EntityRadius
    {
        get { return m_EntityRadius; }
    }

    public bool TakeDamage(Actor Instigator, float attackPower, Vector3 point)
    {
        // Passes null as the third argument to the four-argument TakeDamage overload.
        return TakeDamage(Instigator, attackPower, null, point);
    }

    public override Vector3 AttackPoint
    {
        get { return transform.position; }
    }

    public override bool IsDied
    {
        // Based only on HP reaching zero or below, not on m_bAlive.
        get { return m_hp <= 0; }
    }
    #endregion

    #region 事件
    protected override void Awake()
    {
        base.Awake();
        m_team = Team.Player;
    }

    protected override void Start()
    {

    }

    protected override void Update()
    {
        base.Update();

        if (Level.Instance.Player != null && !IsDied)
        {
            float distance = Vector3.Distance(Level.Instance.Player.Position, Position);
            if (distance < m_AffectRange)
            {
                m_fRecoverTime -= Time.deltaTime;

                if (m_fRecoverTime < 0)
                {
                    m_fRecoverTime = 1f;
                    // Example: with m_maxHp 100 and m_RecoverHpPercent 0.1, an HP of 40 is passed
                    // to SetHp as 50 once per second.
                    float ret =  m_hp + m_maxHp * m_RecoverHpPercent;
                    this.SetHp(ret);
                }

                // Called every frame in range while HP is below max, and not stopped here once HP
                // reaches max.
                if (m_hp < m_maxHp)
                {
                    m_RecoverEffect.Play(-1);
                }
            }
            else
            {
                m_fRecoverTime = 1f;
                m_RecoverEffect.Stop();
            }
        }
    }

    void OnDisable()
    {
        if (!m_bAlive)
        {
            // Runs only after OnDeath has cleared m_bAlive, so disabling a living fence spawns
            // nothing.
            Instantiate(m_destroyModel, transform.position, transform.rotation);
        }
    }

    protected override void OnDeath()
    {
        // Destruction waits for the effect's duration, or happens at once when no effect is
        // assigned.
        float delay = m_destroyEffect ? m_destroyEffect.duration : 0;

        if (m_destroyEffect)
        {
            ParticleSystem psys = Level.Instance.EffectManager.Spawn(m_destroyEffect, m_DestroyPosition + transform.position);
            if (psys != null)
            {
                psys.Play();
            }
        }

        if (audio != null && m_destroySound)
        {
            audio.PlayOneShot(m_destroySound);
        }
        Destroy(gameObject, delay);
        // Destroy takes effect no earlier than the end of the frame, so this flag is already false
        // when OnDisable runs.
        m_bAlive = false;
    }
    #endregion

    #region IAttackTarget 内容
    public CALVEFEN.Gui.GuiBloodBar ScreenHint { get; set; }
    public bool Protected { get; set; }
    public bool Invincible { get; set; }
    /// <summary>
    /// Left empty, so calling this does not change HP.
    /// </summary>
    public override void RestoreHp()
    {
    }
    public int MaxHp { get { return m_maxHp; } }
    public int Priority { get { return 0; } }
    public Transform ShieldSocket { get { return null; } }
    float IAttackTarget.HP { get { return HP; } }
    #endregion
    #region IEnemyTarget 内容
    float IEnemyTarget.HpPercent
    {
        get { return HpPercent; }
    }
    #endregion
}
