/*
 * An enemy pawn that rises out of the ground when spawned, picks targets from a priority list,
 * takes weapon damage scaled by the body part hit, and dies by explosion, death animation or
 * ragdoll. Awake derives the prefab name, checks the damage parts and radii, and starts the rise.
 * SetDefaultState then enters seeking or fool-around. SeekTargetProcess polls SeekTarget each
 * frame until something is found, and SeekTargetEnd switches to cruise or attack; IsTargetChange
 * later re-runs FindTarget to look for a higher priority. Hits record HitPart, HitWeapon and
 * HitFrom, which OnDeathHelper reads to push the ragdoll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CALVEFEN;

[RequireComponent(typeof(AudioSource))]
public class Enemy : AiPawn
{
    #region flags
    /// <summary>
    /// Empty marker types; the single static instances below are handed to SetState to tag which
    /// state the pawn is in.
    /// </summary>
    protected class State_SeekTarget : StateBase { }
    protected class State_FoolAround : StateBase { }
    protected static readonly State_SeekTarget SeekTargetState = new State_SeekTarget();
    protected static readonly State_FoolAround FoolAroundState = new State_FoolAround();
    /// <summary>
    /// Used both as the rise tween duration in InitPosition and as the time AppearProcess keeps
    /// colliders and navigation off, so the enemy becomes hittable once it has fully risen.
    /// </summary>
    private const float AppearTime = 1f;
    /// <summary>
    /// Distance in world units from the current position at which FoolAround picks its next random
    /// point.
    /// </summary>
    private const int RandomDestinationDistance = 10;
    /// <summary>
    /// How far NavMesh.SamplePosition may search from that random point for a walkable spot.
    /// </summary>
    private const int MaxSampleDistance = 100;

    [System.Serializable]
    public class RagbollEnemyetting
    {
        /// <summary>
        /// Ragdoll prefab instantiated in OnDeathHelper; when null the ragdoll state is still
        /// entered, but no body is spawned.
        /// </summary>
        public UnityEngine.Object m_Ragboll;
        /// <summary>
        /// Compared with Random.Range(0, 99), which yields 0..98, and a roll at or above this value
        /// skips the ragdoll. With 100 the roll never blocks the ragdoll; with 50, 49 of the 99
        /// rolls do.
        /// </summary>
        public int m_DeadEffectChance = 100;
    };
    #endregion
    public RagbollEnemyetting m_RagbollSetting;
    #region fields
    /// <summary>
    /// Each entry links a bone to a damage multiplier, hit effect, head flag, hurt-anim chance and
    /// hurt anims. Awake throws if a non-null bone has no collider.
    /// </summary>
    public CALVEFEN.DamageMethod[] m_damageParts;
    public ParticleSystem m_bloodDamageEffect;
    public ParticleSystem m_fireDamageEffect;
    /// <summary>
    /// Spawned at the enemy's feet on the explosion and animated death paths, not on the ragdoll
    /// path.
    /// </summary>
    public ParticleSystem m_bloodOnGround;
    /// <summary>
    /// Played instead of blood when the enemy dies after finishing its cruise.
    /// </summary>
    public ParticleSystem m_DisAppearEffect;
    /// <summary>
    /// Optional effect plus socket; when it plays, its duration becomes the delay before the body
    /// is destroyed.
    /// </summary>
    public SocketedEffect m_deathEffect;
    public AudioClip m_deathSound;
    public AudioClip m_deathExplosion;
    public AudioClip m_idleSound;
    public AudioClip m_beHitSound;
    public Transform m_transAimAt;
    /// <summary>
    /// GuiProc draws no hint arrow beyond this camera distance and fades the arrow using it.
    /// </summary>
    public float MaxDistance = 25.0f;
    /// <summary>
    /// Alpha is 1 - distance / MaxDistance clamped to [MinAlpha, MaxAlpha]. At distance 10 with 25
    /// that gives 0.6; at distance 2 it gives 0.92, clamped to 0.7.
    /// </summary>
    public float MaxAlpha = 0.7f;
    public float MinAlpha = 0.1f;
    /// <summary>
    /// Chance, as Random.value below this, that a death with a death effect takes the explosion
    /// path.
    /// </summary>
    public float m_ExplosionChoice = 0.2f;
    #endregion
    #region public fields
    public List<AudioClip> m_lstAtkAudioClip = new List<AudioClip>();
    public List<AudioClip> m_lstHurtAudioClip = new List<AudioClip>();
    public float m_scoreFactor = 1;
    public int m_awardTime = 2;
    public float m_idleSoundPlayDist = 5.0f;       //待机播放距离
    public float m_idleSoundPlayIntervals = 5.0f;       //待机间隔播放间隔
    /// <summary>
    /// Energy given to the player's props layer at the start of OnDeathHelper.
    /// </summary>
    public int m_deathAddEnergy = 1;
    public int m_zomebieRunScore = 1;
    #endregion
    #region
    //选怪物目标
    public float m_findTargetRidus = 5;
    /// <summary>
    /// Must be larger than m_findTargetRidus, or Awake throws. A player picked up inside the find
    /// radius stays the target until farther than this radius: with 5 and 10, the player is taken
    /// under 5 units and dropped past 10.
    /// </summary>
    public float m_outTargetRidus = 10;
    /// <summary>
    /// Target kinds in priority order; earlier entries win in FindTarget, and kinds not listed are
    /// never searched by it.
    /// </summary>
    public List<TargetPriority> m_lstTargetPriority = new List<TargetPriority>();
    //当前优先级
    TargetPriority m_eCurrentPriority = TargetPriority.E_NONE;
    #endregion

    /// <summary>
    /// Chosen per level and read in SetDefaultState; AttackTarget and Cruise both start in the seek
    /// state, and SeekTargetEnd cruises when the target found is a way point.
    /// </summary>
    public enum BehaviorPolicy
    {
        /// <summary>
        /// Seek nearby player and attack him. When there are no player around, seek nearby monsters and attack them.
        /// Repeat this loop util the enemy has been destroyed.
        /// </summary>
        AttackTarget,

        /// <summary>
        /// Move around randomly.
        /// </summary>
        FoolAround,

        /// <summary>
        /// Cruise around until passed through all way points.
        /// </summary>
        Cruise,
    }

    /// <summary>
    /// 优先级天敌
    /// </summary>
    public enum TargetPriority
    {
        E_NONE,             //无
        E_Turret,           //炮台
        E_Fence,            //电墙
        E_AttractMonsterItem,//聚怪道具
        E_Protection,       //保护目标
        E_Player,           //玩家
        E_Escape,           //目标逃离点
        /// <summary>
        /// Player only within m_findTargetRidus; E_Player has no distance limit.
        /// </summary>
        E_PlayerInRange,
        /// <summary>
        /// Resolved through SeekEscape, the same as E_Escape.
        /// </summary>
        E_WayPoint,
    }

    protected override void Awake()
    {
        // Strips an instance suffix so all copies of a prefab share one name, e.g. "Ghoul(Clone)"
        // gives "Ghoul". "(Clone)" is checked before " #", and with neither the full name is kept.
        // The name keys the hint text and the aperture effect.
        int pos = name.LastIndexOf("(Clone)");
        if (pos == -1)
        {
            pos = name.LastIndexOf(" #");
        }
        if (pos == -1)
        {
            m_prefabName = name;
        }
        else
        {
            m_prefabName = name.Substring(0, pos);
        }

        foreach (CALVEFEN.DamageMethod m in m_damageParts)
        {
            // A missing bone is only logged and skipped; a bone without a collider is fatal.
            if (!m.m_part)
            {
                print(string.Format("The damage part of game object '{0}' is null", gameObject.name));
                continue;
            }
            if (!m.m_part.collider) throw new InvalidOperationException(
                string.Format("The bone '{0}' of game object '{1}' hasn't been bound a collider", m.m_part.name, gameObject.name));
        }
        // Looked up before base.Awake so the indicator is known even if base setup reaches it.
        m_indicator = transform.Find("Indicator");
        base.Awake();
        // The blood bar stays hidden until the first hit the enemy survives.
        if (BloodBar)
        {
            BloodBar.gameObject.SetActive(false);
        }
        if (m_findTargetRidus >= m_outTargetRidus)
        {
            throw new InvalidOperationException("find target ridus large than out target ridus!!");
        }
        InitPosition();
        // Elite enemies on a level with no stars yet play an aperture effect keyed by prefab name
        // and level id, e.g. "Ghoul_12".
        if (IsElite && ApertureManager.Instance != null && GameApp.Instance.Profile.CurrentLevelConfig != null)
        {
            int curlevelid = GameApp.Instance.Profile.CurrentLevelConfig.ID;
            var curchapter = GameApp.Instance.Profile.CurrentChapter;
            var curlevelrecord = curchapter.GetRecord(curlevelid);
            if (curlevelrecord.StarsGet == 0)
            {
                ApertureManager.Instance.Play(m_prefabName + "_" + curlevelid.ToString());
            }
        }
    }

    /// <summary>
    /// Created lazily by the properties below and destroyed in OnDestroy.
    /// </summary>
    private HUDText m_damageText;
    private HUDText m_headDamageText;

    // show damage text
    public HUDText DamageText
    {
        get
        {
            // Built on first access under the HUD root and made to follow UiSlot. While the HUD
            // root or prefab manager is missing it returns null, so callers check the result.
            if (m_damageText == null && HUDRoot.go != null && HUDPrefabManager.Instance != null)
            {
                var go = NGUITools.AddChild(HUDRoot.go, HUDPrefabManager.Instance.damagePrefab);
                m_damageText = go.GetComponentInChildren<HUDText>();
                var followtarget = go.AddComponent<UIFollowTarget>();
                followtarget.Target = UiSlot.transform;
            }
            return m_damageText;
        }
    }

    public HUDText HeadDamageText
    {
        get
        {
            if (m_headDamageText == null && HUDRoot.go != null && HUDPrefabManager.Instance != null)
            {
                var go = NGUITools.AddChild(HUDRoot.go, HUDPrefabManager.Instance.headDamagePrefab);
                m_headDamageText = go.GetComponentInChildren<HUDText>();
                var followtarget = go.AddComponent<UIFollowTarget>();
                followtarget.Target = UiSlot.transform;
            }
            return m_headDamageText;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Adds a hint keyed by prefab name to the player's hint layer when the enemy starts.
        string str = string.Format("TextHint.{0}", m_prefabName);
        if (str != null)
        {
            var player = Level.Instance.Player;
            player.HintLayerEx.AddHintText(str, HintType.HT_None, 0, 0, string.Empty);
        }
    }

    //表示物体生成后的行为（生成位置，生成后音效等）
    protected virtual void InitPosition()
    {
        // Starts the enemy one nav-agent height below its spawn point and tweens it back up over
        // AppearTime. A spawn at y 0 with height 2 starts at y -2.
        Vector3 posend = transform.position;
        Vector3 posbegin = posend;
        posbegin.y -= m_nav.height;
        transform.position = posbegin;
        TweenPosition.Begin(this.gameObject, AppearTime, posend);
    }

    /// <summary>
    /// Process after the spawn of enemy
    /// </summary>
    protected override System.Collections.IEnumerable AppearProcess()
    {
        // The enemy is invisible initially, disable all colliders.
        CALVEFENCommon.EnableCollider(transform, false);

        // Hidden during the rise; TakeDamageHelper shows it again after a hit the enemy survives.
        BloodBar.gameObject.SetActive(false);

        // Navigation stays off while the enemy rises so the agent does not fight the tween.
        m_nav.enabled = false;

        AnimController.Play(AnimController.Idle, PlayMode.StopSameLayer);

        // Waits until the timer goes negative, a frame or so past AppearTime, before colliders and
        // navigation come back.
        float timer = AppearTime;
        while (timer >= 0)
        {
            yield return null;
            timer -= Time.deltaTime;
        }

        CALVEFENCommon.EnableCollider(transform, true);

        m_nav.enabled = true;
    }

    protected IEnumerable DisappearProcess(float delayTime)
    {
        // Cancel from Level manager.
        UnregisterFromLevel();

        // Remove all colliders.
        CALVEFENCommon.RemoveCollider(transform);

        // Remove shadow
        if (m_shadow) m_shadow.gameObject.SetActive(false);

        // Remove blood bar
        BloodBar.gameObject.SetActive(false);

        // With navigation off the corpse no longer moves or blocks the paths of other agents.
        m_nav.enabled = false;

        // A delay of zero skips the loop, and the object is destroyed on the first step of the
        // process.
        float timer = delayTime;
        while (timer > 0)
        {
            yield return null;
            timer -= Time.deltaTime;
        }
        Destroy(this.gameObject);
    }

    protected override void SetDefaultState()
    {
        switch (Level.Instance.EnemyBehaviorPolicy)
        {
            case BehaviorPolicy.AttackTarget:
            case BehaviorPolicy.Cruise:
                // SeekTargetEnd is handed in with the seek process and picks the cruise or attack
                // state once a target is set.
                SetState(SeekTargetState, SeekTargetProcess(), SeekTargetEnd);
                break;

            case BehaviorPolicy.FoolAround:
                SetState(FoolAroundState, FoolAroundProcess());
                break;

            default:
                // Any policy value not handled above is a configuration error.
                throw new ArgumentException(string.Format("Unknown enemy behavior policy '{0}'", Level.Instance.EnemyBehaviorPolicy));
        }
    }

    #region update damage
    /// <summary>
    /// Take damage from weapon
    /// </summary>
    /// <param name="Instigator"></param>
    /// <param name="power"></param>
    /// <param name="part"></param>
    /// <param name="point"></param>
    /// <returns>true if killed</returns>
    public override bool TakeDamageFromWeapon(Actor Instigator, CALVEFEN.Weapon weapon, float damage, Transform part, Vector3 point)
    {
        // Defaults to the pelvis bone name; OnDeathHelper looks this name up in the ragdoll to
        // decide where to push.
        HitPart = part != null ? part.name : "Bip01 Pelvis";
        // True when the weapon grants extra head-shot score, not when the head was hit. It is
        // passed on as updateHeadShot.
        bool isHeadShotted = (weapon as PlayerWeapon) && (weapon as PlayerWeapon).m_headShottedAdditionalScore > 0;
        if (weapon != null)
        {
            HitWeapon = weapon;
            // Only set when unset, so the blast center that RangeDamage stores first is kept. A
            // center of exactly Vector3.zero is replaced by the weapon position.
            if (HitFrom == Vector3.zero)
                HitFrom = weapon.transform.position;
        }
        return TakeDamageHelper(Instigator, damage, part, point, isHeadShotted, weapon);
    }
    public override bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
    {
        // Without a weapon there is no fire effect and no head-shot score; the blood or part
        // effect is still used.
        return TakeDamageHelper(Instigator, attackPower, part, point, false, null);
    }
    public CALVEFEN.DamageMethod GetHitPart(Transform part)
    {
        if (part != null)
        {
            // Linear search over the configured parts; bones not listed return null and take
            // unscaled damage.
            int index = Array.FindIndex(m_damageParts, d => d.m_part == part);
            if (index != -1)
            {
                return m_damageParts[index];
            }
        }
        return null;
    }
    public virtual bool TakeDamageHelper(Actor Instigator, float attackPower, Transform part, Vector3 point, bool updateHeadShot, CALVEFEN.Weapon weapon)
    {
        // A dead enemy takes no damage but reports killed, so RangeDamage still counts it as a
        // hit.
        if (IsDied) return true;

        bool burning = weapon && weapon.m_burning;
        // Fire replaces the part's own hit effect; otherwise a listed part's effect overrides the
        // default blood.
        ParticleSystem effectPrefab = burning ? m_fireDamageEffect : m_bloodDamageEffect;

        // 伤害部位
        bool headShotted = false;
        // Read before damage is applied so a kill from full health in one hit can be told apart.
        bool fullhp = IsFullHp;
        DamageMethod hitDamagePart = GetHitPart(part);
        if (hitDamagePart != null)
        {
            // The part multiplier applies before the random spread below.
            attackPower = hitDamagePart.Evaluate(attackPower);
            if (!burning)
                effectPrefab = hitDamagePart.m_effect;
            headShotted = hitDamagePart.m_isHead;

            // Only hits by a player controller report a head shot; area damage passes a null
            // instigator and never does.
            if (headShotted && Instigator != null && Instigator is PlayerController)
            {
                Level.Instance.Player.OnHeadShoot(this, weapon);
            }
        }
        if (effectPrefab)
        {
            // The fire branch is chosen by comparing with the fire prefab, which effectPrefab
            // holds only when the weapon burns.
            if (effectPrefab == m_fireDamageEffect)
            {
                // Fire is attached to the hit bone only once; a clone already under the part means
                // it is burning. Without a hit part no fire is attached.
                if (part != null && null == part.Find(effectPrefab.name + "(Clone)"))
                {
                    var fire = Level.Instance.EffectManager.SpawnAsChild(effectPrefab, part);
                    if (fire != null) fire.Play();
                }
            }
            else
            {
                //伤口
                var effect = Level.Instance.EffectManager.Spawn(effectPrefab, point);
                if (effect != null) effect.Play();
            }
        }

        // play sound effect
        if (m_beHitSound != null)
        {
            audio.PlayOneShot(m_beHitSound);
        }

        #region damage with random
        // Adds a ±20% spread and rounds up. A base of 50 gives 40 to 60, e.g. 50 × 0.83 = 41.5
        // becomes 42. The same value is shown in the damage text.
        attackPower = Mathf.CeilToInt(attackPower * UnityEngine.Random.Range(0.8f, 1.2f));
        #endregion

        // The head-shot text is used for head parts and the normal text otherwise, whether or not
        // the hit kills.
        bool killed = base.TakeDamage(Instigator, attackPower, part, point);
        if (headShotted)
        {
            if (HeadDamageText != null)
            {
                HeadDamageText.Add(attackPower, 0);
            }
        }
        else if (DamageText != null)
        {
            DamageText.Add(attackPower, 0);
        }
        if (killed)
        {
            // give extra bonus
            if (headShotted && updateHeadShot)
            {
                // Set only when the head part was hit and the weapon grants head-shot score.
                m_headShotted = true;
            }
            // A kill in one hit from full health that was not to the head.
            if (fullhp && !headShotted)
            {
                Level.Instance.Player.OnSecKill();
            }
            Level.Instance.Player.OnKill(this, weapon);
        }
        else if (BloodBar)
            BloodBar.gameObject.SetActive(true);

        return killed;
    }
    #endregion

    #region VirtualFunction
    protected override string GetHurtAnim(Transform part)
    {
        // Lets a flag suppress hurt animations entirely.
        if (m_bNoPlayHurtAnim)
        {
            return string.Empty;
        }
        int index = Array.FindIndex(m_damageParts, d => d.m_part == part);
        if (index != -1)
        {
            // The part plays a hurt anim with probability m_HurtAnimChoice; at 0.3, about seven
            // hits in ten return no animation.
            if (UnityEngine.Random.value > m_damageParts[index].m_HurtAnimChoice)
            {
                return string.Empty;
            }
            else
            {
                // A part with no hurt anims listed returns no animation instead of indexing an
                // empty array.
                if (m_damageParts[index].m_hurtAnim.Length == 0)
                    return string.Empty;
                return m_damageParts[index].m_hurtAnim[UnityEngine.Random.Range(0, m_damageParts[index].m_hurtAnim.Length)];
            }
        }
        else
        {
            // Bones not listed in m_damageParts use the base rule.
            return base.GetHurtAnim(part);
        }
    }
    #endregion

    #region Seek Target proc

    /// <summary>
    /// 搜寻
    /// </summary>
    /// <returns></returns>
    protected System.Collections.IEnumerable SeekTargetProcess()
    {
        // Polls once per frame and never ends while no target exists, so the state stays in
        // seeking.
        var target = SeekTarget();
        while (target == null)
        {
            yield return null;

            target = SeekTarget();
        }

        // The target is stored before the process ends, so SeekTargetEnd can read AttackTarget.
        AttackTarget = target;
    }

    /// <summary>
    /// 搜索状态结束
    /// </summary>
    protected virtual void SeekTargetEnd()
    {
        // A way point target means cruising along the path; anything else is attacked.
        if (AttackTarget is WayPoint)
        {
            SetState(AiPawn.CruiseState, CruiseProcess());
        }
        else
        {
            SetState(AiPawn.AttackState, AttackProcess(AttackTarget));
        }
    }

    protected override void EventChangedTarget(bool bChange)
    {
        if (bChange)
        {
            // With E_NONE as the cutoff, the next IsTargetChange searches the whole priority list.
            m_eCurrentPriority = TargetPriority.E_NONE;
        }
    }

    /// <summary>
    /// 是否改变目标
    /// </summary>
    /// <returns></returns>
    public override bool IsTargetChange()
    {
        // Searches only the priorities listed before the current one, so any hit there is a better
        // target. The check against the outer radius handles a player-in-range target walking
        // away. Example: list [Turret, PlayerInRange], current PlayerInRange. Only turrets within
        // m_findTargetRidus are searched, and the player leaving beyond m_outTargetRidus also
        // forces a change.
        IAttackTarget target = null;
        TargetPriority eResultPriority = TargetPriority.E_NONE;
        target = FindTarget(m_eCurrentPriority, out eResultPriority);
        if (AttackTarget != null && m_eCurrentPriority == TargetPriority.E_PlayerInRange)
        {
            //超出外圈
            float distance = Vector3.Distance(AttackTarget.Position, this.Position);
            if (distance > m_outTargetRidus)
            {
                return true;
            }
        }
        if (target != null)
            return true;
        return false;
    }

    private IAttackTarget SeekEnemy()
    {
        // Nearest living Enemy of another team, at any distance.
        IAttackTarget target = null;
        float closeDistance = float.MaxValue;
        int n = Level.Instance.Actors.Count;
        for (int i = 0; i < n; i++)
        {
            Actor actor = Level.Instance.Actors[i];
            if (actor == null)
                continue;
            if (InSameTeam(actor.Team))
                continue;
            if (actor is Enemy)
            {
                IAttackTarget enemy = (IAttackTarget)actor;
                if (enemy == null || enemy.IsDied)
                    continue;
                float distance = Vector3.Distance(enemy.Position, this.transform.position);
                if (distance < closeDistance)
                {
                    target = enemy;
                    closeDistance = distance;
                }
            }
        }
        return target;
    }
    protected virtual IAttackTarget SeekTurret()
    {
        // Nearest living MechanicalTurret of another team, inside m_findTargetRidus.
        IAttackTarget target = null;
        float closeDistance = float.MaxValue;
        var layer = Level.Instance.Player.m_layerTacticsView;
        foreach (var turret in layer.Turrets)
        {
            if (turret == null)
                continue;
            if (InSameTeam(turret.Team))
                continue;
            if (turret is MechanicalTurret)
            {
                IAttackTarget enemy = (IAttackTarget)turret;
                if (enemy == null || enemy.IsDied)
                    continue;
                float distance = Vector3.Distance(enemy.Position, this.transform.position);
                if (distance < closeDistance &&
                    distance < m_findTargetRidus)
                {
                    target = enemy;
                    closeDistance = distance;
                }
            }
        }
        return target;
    }
    private IAttackTarget SeekFence()
    {
        // Returns the last fence in the level list whose affect range reaches this enemy, not the
        // nearest one.
        IAttackTarget target = null;
        int n = Level.Instance.Fences.Count;
        for (int i = 0; i < n; i++)
        {
            Fence fence = Level.Instance.Fences[i];
            if (fence == null)
                continue;
            if (InSameTeam(fence.Team))
                continue;
            if (fence == null || fence.IsDied)
                continue;
            float distance = Vector3.Distance(fence.Position, this.transform.position);
            if (distance < fence.m_AffectRange)
            {
                target = fence;
            }
        }
        return target;
    }
    private IAttackTarget SeekAttractMonsterItem()
    {
        // Same as SeekFence but over AttractBots in the turret list, using each bot's detecting
        // radius.
        IAttackTarget target = null;
        var layer = Level.Instance.Player.m_layerTacticsView;
        foreach (var turret in layer.Turrets)
        {
            if (turret == null)
                continue;
            if (InSameTeam(turret.Team))
                continue;
            AttractBot item = turret as AttractBot;
            if (item == null || item.IsDied)
                continue;
            float distance = Vector3.Distance(item.Position, this.transform.position);
            if (distance < item.m_detectingRadius)
            {
                target = item;
            }
        }
        return target;
    }

    private IAttackTarget SeekProtection()
    {
        // Nearest living protect target at any distance; the team check applies only to targets
        // that are Actors.
        IAttackTarget target = null;
        float closeDistance = float.MaxValue;
        int n = Level.Instance.ProtectTargets.Count;
        for (int i = 0; i < n; i++)
        {
            IProtectTarget item = Level.Instance.ProtectTargets[i];
            if (item == null)
                continue;
            if (item is Actor)
            {
                Actor actor = (Actor)(item as Actor);
                if (InSameTeam(actor.Team))
                    continue;
            }

            if (item is IProtectTarget)
            {
                if (item.IsDied)
                    continue;
                float distance = Vector3.Distance(item.Position, this.transform.position);
                if (distance < closeDistance)
                {
                    target = item;
                    closeDistance = distance;
                }
            }
        }
        return target;
    }

    protected IAttackTarget SeekPlayer()
    {
        // The player is a target only when alive and in the free position, at any distance.
        IAttackTarget target = null;
        PlayerController player = Level.Instance.Player;
        if (!player.IsDied && player.PlayerPositionType == PlayerController.PLAYER_POSITION.POSITION_FREE)
        {
            target = player;
        }
        return target;
    }

    //逃亡目标点
    private IAttackTarget SeekEscape()
    {
        // The next way point, or null when there is none.
        if (NextWayPoint != null)
            return NextWayPoint;
        return null;
    }

    private IAttackTarget SeekPlayerInRange()
    {
        // Like SeekPlayer, but only inside m_findTargetRidus.
        IAttackTarget target = null;
        PlayerController player = Level.Instance.Player;
        if (!player.IsDied && player.PlayerPositionType == PlayerController.PLAYER_POSITION.POSITION_FREE)
        {
            float distance = Vector3.Distance(player.Position, this.transform.position);
            if (distance < m_findTargetRidus)
            {
                target = player;
            }
        }
        return target;
    }

    /// <summary>
    /// 优先级查找
    /// </summary>
    /// <param name="eInPriotity">需要改变到的最低优先级</param>
    /// <param name="eOutPriotity">找到的目标中的最高优先级</param>
    /// <returns></returns>
    private IAttackTarget FindTarget(TargetPriority eInPriotity, out TargetPriority eOutPriotity)
    {
        // Walks m_lstTargetPriority in order and stops before eInPriotity. On success eOutPriotity
        // holds the entry being tried. A living opposing Enemy is checked before every entry and
        // wins at once, so it outranks all listed kinds. A case that finds nothing continues to
        // the next entry, and a found target breaks out. With nothing found, eOutPriotity returns
        // to E_NONE.
        eOutPriotity = TargetPriority.E_NONE;
        IAttackTarget target = null;
        if (m_lstTargetPriority != null && m_lstTargetPriority.Count > 0)
        {
            int n = m_lstTargetPriority.Count;
            for (int i = 0; i < n; i++)
            {
                TargetPriority priority = m_lstTargetPriority[i];
                if (eInPriotity == priority)
                {
                    break;
                }
                // Set before searching so that on success it names the priority that produced the
                // target.
                eOutPriotity = priority;
                // Runs once per entry, not once per call; with an opposing enemy present the first
                // entry is reported as its priority.
                target = SeekEnemy();
                if (target != null)
                    return target;
                switch (priority)
                {
                    case TargetPriority.E_Turret:
                        target = SeekTurret();
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_Protection:
                        target = SeekProtection();
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_PlayerInRange:
                        target = SeekPlayerInRange();
                        if (target != null)
                            break;
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_Player:
                        target = SeekPlayer();
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_Fence:
                        target = SeekFence();
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_Escape:
                        target = SeekEscape();
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_AttractMonsterItem:
                        target = SeekAttractMonsterItem();
                        if (target == null)
                            continue;
                        break;
                    case TargetPriority.E_WayPoint:
                        target = SeekEscape();
                        if (target == null)
                            continue;
                        break;
                }
                if (target != null)
                {
                    break;
                }
            }
        }
        if (target == null)
            eOutPriotity = TargetPriority.E_NONE;
        return target;
    }
    protected IAttackTarget SeekTarget()
    {
        IAttackTarget target = null;
        m_eCurrentPriority = TargetPriority.E_NONE;
        // A full-list search whose priority is stored for later IsTargetChange checks.
        target = FindTarget(TargetPriority.E_NONE, out m_eCurrentPriority);
        if (target != null)
            return target;

        float closeDistance = float.MaxValue;
        // Fallback: the nearest non-invincible of the level's highest-priority targets. It keeps
        // m_eCurrentPriority at E_NONE, so any listed target found later triggers a change.
        foreach (IEnemyTarget item in Level.Instance.HighestPriorityTargets)
        {
            if (item == null)
                continue;
            if (item.Invincible)
                continue;
            float distance = Vector3.Distance(item.Position, this.transform.position);
            if (distance < closeDistance)
            {
                target = item;
                closeDistance = distance;
            }
        }
        if (target == null)
            m_eCurrentPriority = TargetPriority.E_NONE;
        return target;
    }

    #endregion
    #region FoolAround proc
    private System.Collections.IEnumerable FoolAroundProcess()
    {
        // Loops forever, walking to a random point until within the agent radius and then choosing
        // the next point. The process never finishes.
        while (true)
        {
            var steps = MoveToProcess(RandomDestination, NavAgent.radius, true).GetEnumerator();
            while (steps.MoveNext()) yield return null;
        }
    }

    private Vector3 RandomDestination
    {
        get
        {
            while (true)
            {
                // Flattens a random direction to the ground plane and projects 10 units out. The
                // point is then snapped to the nearest walkable navmesh spot within 100 units.
                // Sampling failures retry indefinitely.
                Vector3 direction = UnityEngine.Random.onUnitSphere;
                direction.y = 0;
                direction.Normalize();
                Vector3 randomPos = (Vector3)(transform.position + direction * RandomDestinationDistance);
                NavMeshHit hit;
                if (NavMesh.SamplePosition(randomPos, out hit, MaxSampleDistance, NavAgent.walkableMask))
                {
                    return hit.position;
                }
            }
        }
    }
    #endregion

    #region Cruise
    protected override void OnPostCruise()
    {
        base.OnPostCruise();
        // Set before DestroySelf so that OnDeathHelper, if reached, takes the quiet disappear path
        // instead of a bloody death.
        m_cruiseCompleted = true;
        DestroySelf();
    }

    private bool m_cruiseCompleted = false;
    public bool IsCruiseCompleted { get { return m_cruiseCompleted; } }
    #endregion

    #region headshot award score
    private bool m_headShotted = false;
    public bool HeadShotted { get { return m_headShotted; } }
    #endregion

    #region raise hp
    private bool m_hpRaised = false;

    /// <summary>
    /// Decided by the presence of an EliteEnemyTip component, looked up on each read.
    /// </summary>
    public bool IsElite
    {
        get { return gameObject.GetComponent<EliteEnemyTip>() != null; }
    }
    public void RaiseHp(float percent)
    {
        // Applied once only. With Hp 200 and percent 0.5 the result is 300, and later calls are
        // ignored.
        if (!m_hpRaised)
        {
            SetHp(Hp * (1.0f + percent));
            m_hpRaised = true;
        }
    }
    #endregion

    public bool IsDeath()
    {
        return State == DeathState;
    }
    protected override void OnDeath()
    {
        // A normal death: no extra delay and no forced death effect.
        OnDeathHelper(0, false);
    }
    protected void CopyTransformsRecurse(Transform src, Transform dst, Vector3 velocity)
    {
        // Copies the live pose onto the ragdoll depth-first by matching child names. Each ragdoll
        // rigidbody gets the enemy's velocity and gravity, so the body keeps moving. Ragdoll bones
        // with no same-named source keep their prefab pose.
        Rigidbody rigid = dst.rigidbody;
        if (rigid != null)
        {
            rigid.velocity = velocity;
            rigid.useGravity = true;
        }
        dst.position = src.position;
        dst.rotation = src.rotation;
        foreach (Transform child in dst)
        {
            Transform curSrc = src.Find(child.name);
            if (curSrc)
            {
                CopyTransformsRecurse(curSrc, child, velocity);
            }
        }
    }
    protected void OnDeathHelper(float delayTime, bool playDeathEffect)
    {
        // 杀敌加能量
        Level.Instance.Player.m_layerProps.EnemyDeathAddEnergy(m_deathAddEnergy);
        if (IsCruiseCompleted)
        {
            // Disappearing without blood or any other explosive effects.
            if (m_DisAppearEffect)
            {
                var deathEffect = Level.Instance.EffectManager.Spawn(m_DisAppearEffect, transform.position);
                if (deathEffect != null) 
                    deathEffect.Play();
            }
            SetState(DeathState, DisappearProcess(delayTime));
        }
        else
        {
            // Check if we need release explosive chest when enemy died.
            float hitExplosionChoice = UnityEngine.Random.value;
            // Explosion if a death effect exists and is forced or wins its roll. Otherwise an
            // animated death if the ragdoll roll fails or ragdolls are off, else a ragdoll.
            // Example: m_ExplosionChoice 0.2 and a roll of 0.15 explode; a roll of 0.5 with chance
            // 100 and ragdolls on gives the ragdoll.
            if (m_deathEffect.m_effect && (playDeathEffect || hitExplosionChoice < m_ExplosionChoice)
                || (UnityEngine.Random.Range(0, 99) >= m_RagbollSetting.m_DeadEffectChance || !GameApp.Instance.IsRagroll))
            {
                // Reuses the same roll, so this branch matches the outer decision.
                if (m_deathEffect.m_effect && (playDeathEffect || hitExplosionChoice < m_ExplosionChoice))
                {
                    // The body is kept for exactly the explosion's length.
                    delayTime = m_deathEffect.m_effect.duration;
                    if (m_deathEffect.m_socket != null)
                    {
                        var effect = Level.Instance.EffectManager.Spawn(m_deathEffect.m_effect, m_deathEffect.m_socket.position);
                        if (effect != null) effect.Play();
                    }
                    // We can't use GameObject.SetActive() because AnimController.Seek() required enabled.
                    AnimController.Assist.gameObject.SetActive(false);

                    if (m_deathExplosion != null)
                    {
                        audio.PlayOneShot(m_deathExplosion);
                    }
                }
                else
                {
                    // Play dying sound one time.
                    if (m_deathSound != null)
                    {
                        audio.PlayOneShot(m_deathSound);
                    }
                    
                    // The death animation's length, as returned, becomes the delay before the body
                    // is removed.
                    delayTime = PlayDeathAnimation();
                }
                // Cause blood to spurt out from a place near enemy. 
                if (m_bloodOnGround)
                {
                    Level.Instance.EffectManager.Spawn(m_bloodOnGround, transform.position);
                }
                // A dead enemy hides its indicator.
                if (m_indicator)
                {
                    m_indicator.gameObject.SetActive(false);
                }
                SetState(DeathState, DeathProcess(delayTime));
            }
            else
            {
                if (m_RagbollSetting.m_Ragboll != null)
                {
                    // The ragdoll is spawned at the enemy's pose and parented below, so destroying
                    // the enemy destroys it too.
                    GameObject obj = Instantiate(m_RagbollSetting.m_Ragboll, transform.position, transform.rotation) as GameObject;
                    if (obj != null)
                    {
                        // Uses the rigidbody velocity if there is one, else the
                        // CharacterController's, else zero.
                        Vector3 velocity = Vector3.zero;
                        if (rigidbody)
                        {
                            velocity = rigidbody.velocity;
                        }
                        else
                        {
                            CharacterController controller = GetComponent<CharacterController>();
                            if (controller != null)
                            {
                                velocity = controller.velocity;
                            }
                        }
                        CopyTransformsRecurse(transform, obj.transform, velocity);
                        obj.transform.parent = this.gameObject.transform;
                        // We can't use GameObject.SetActive() because AnimController.Seek() required enabled.
                        AnimController.Assist.gameObject.SetActive(false);

                        // Registered with the level using the same two-second minimum as
                        // RagbollProcess.
                        Level.Instance.AddRagdoll(Mathf.Max(delayTime, 2), obj);


                        // The push strength is the weapon's max distance minus the distance from
                        // HitFrom, raised to at least its min distance, or 40 without a weapon.
                        // Example: max 30, min 5; at 12 units it is 18, and at 28 units the value
                        // 2 becomes 5.
                        float range = HitWeapon == null ? 0 : HitWeapon.m_RagbollSetting.m_MaxDistance;
                        float force = range - Vector3.Distance(transform.position, HitFrom);
                        if (HitWeapon == null)
                        {
                            force = 40;
                        }
                        else if (force < HitWeapon.m_RagbollSetting.m_MinDistance)
                        {
                            force = HitWeapon.m_RagbollSetting.m_MinDistance;
                        }
                        // The push points away from where the hit came from; weapons with
                        // m_downForce never push downward.
                        Vector3 forceVec = this.transform.position - HitFrom;
                        forceVec.Normalize();
                        forceVec = forceVec * force;
                        if (HitWeapon != null && HitWeapon.m_RagbollSetting.m_downForce && forceVec.y < 0)
                        {
                            forceVec.y = 0;
                        }

                        // Searches under a fixed pelvis path for the bone named in HitPart and
                        // falls back to the pelvis. VelocityChange makes the push independent of
                        // the bone's mass.
                        Transform parentTrans = obj.transform.FindChild("Mesh/Bip01/" + "Bip01 Pelvis");
                        if (parentTrans != null)
                        {
                            Transform hitTran = CALVEFENCommon.FindTransforByName(parentTrans, HitPart);
                            if (hitTran == null)
                            {
                                hitTran = parentTrans;
                            }
                            if (hitTran != null && hitTran.rigidbody != null)
                            {
                                hitTran.rigidbody.AddForce(forceVec.x, forceVec.y, forceVec.z, ForceMode.VelocityChange);
                            }
                        }
                    }
                }
                SetState(DeathState, RagbollProcess(delayTime));
            }
        }
    }

    protected IEnumerable RagbollProcess(float delayTime)
    {
        // Cancel from Level manager.
        UnregisterFromLevel();

        // Remove shadow
        if (m_shadow) m_shadow.gameObject.SetActive(false);

        // Remove blood bar
        BloodBar.gameObject.SetActive(false);

        m_nav.enabled = false;

        // The corpse stays at least two seconds so the ragdoll has time to fall.
        float timer = Mathf.Max(delayTime, 2);
        while (timer > 0)
        {
            yield return null;
            timer -= Time.deltaTime;
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 远程攻击敌人
    /// </summary>
    /// <param name="weapon"></param>
    /// <param name="center"></param>
    /// <param name="radius"></param>
    /// <param name="team"></param>
    public static void RangeDamage(CALVEFEN.Weapon weapon, Vector3 center, float radius, Team team)
    {
        // Each object is hit once even if several of its colliders overlap the sphere. The enemy
        // is found on the collider's root.
        var colliders = CALVEFEN.HitTest.OverlapSphere_UniqueObject(
            center, radius, CALVEFEN.StaticLayer.EnemyMask);
        int hits = 0;
        foreach (var collider in colliders)
        {
            Enemy enemy = collider.transform.root.GetComponent<Enemy>();
            if (enemy && !enemy.InSameTeam(team))
            {
                // Set before the damage call so TakeDamageFromWeapon keeps the blast center as the
                // source for ragdoll force.
                enemy.HitFrom = center;
                // A null instigator means no head-shot callback. A true result, a kill or an
                // already dead enemy, adds to the count passed to CalOneShotKill.
                if (enemy.TakeDamageFromWeapon(null, weapon, weapon.m_attackPower,
                                        collider.transform, collider.ClosestPointOnBounds(center)))
                    hits++;
            }
        }
        CalOneShotKill(weapon, hits);
    }

    public static void CalOneShotKill(CALVEFEN.Weapon weapon, int nKilledCount)
    {
        // Advances the achievement keyed by weapon type name plus "oneshot". Each returned
        // achievement gets the count only when it beats its stored value, so the best multi-kill
        // is kept.
        KillConditon oneshotcondition = new KillConditon(weapon.GetType().Name + "oneshot", weapon.WeaponName, 1);
        List<int> listAchievementIndex = GameApp.Instance.AchievementData.Advance(oneshotcondition);
        foreach (int index in listAchievementIndex)
        {
            PlayerProfile.AchievementInfo achInfo = GameApp.Instance.Profile.GetAchievementInfoByGourpIndex(index);
            if (nKilledCount > achInfo.CurrentValue)
            {
                achInfo.SendValue(nKilledCount);
            }
        }
    }
    public static void RangeDamage(Enemy attacker, Vector3 center, float radius, int mask)
    {
        // Hits every Pawn on the mask except the attacker, with no team check. Damage is attack
        // power plus profile level × 10, e.g. 20 + 3 × 10 = 50.
        var colliders = CALVEFEN.HitTest.OverlapSphere_UniqueObject(
            center, radius, mask);
        foreach (var collider in colliders)
        {
            Pawn pawn = collider.transform.root.GetComponent<Pawn>();
            if (pawn && pawn != attacker)
                pawn.TakeDamage(attacker,
                    attacker.m_attackPower + GameApp.Instance.Profile.Level * 10,
                    collider.transform, collider.ClosestPointOnBounds(center));
        }
    }
    #region indicator

    /// <summary>
    /// Always false here; subclasses may override.
    /// </summary>
    public virtual bool IsHidden
    {
        get { return false; }
    }
    protected string m_prefabName;
    public string PrefabName
    {
        get { return m_prefabName; }
    }
    protected Transform m_indicator;
    public void ShowIndicator(bool show)
    {
        // Does nothing when the prefab has no child named "Indicator".
        if (m_indicator)
        {
            m_indicator.gameObject.SetActive(show);
        }
    }
    #endregion

    /// <summary>
    /// 播放攻击声音
    /// </summary>
    public void PlayAtkSound()
    {
        if (m_lstAtkAudioClip != null && m_lstAtkAudioClip.Count > 0)
        {
            // Picks a random attack clip; an empty or null list plays nothing.
            int index = UnityEngine.Random.Range(0, m_lstAtkAudioClip.Count);
            index = index >= m_lstAtkAudioClip.Count ? m_lstAtkAudioClip.Count - 1 : index;
            audio.PlayOneShot(m_lstAtkAudioClip[index]);
        }
    }

    /// <summary>
    /// 播放受伤声音
    /// </summary>
    public void PlayHurtSound()
    {
        if (m_lstHurtAudioClip != null && m_lstHurtAudioClip.Count > 0)
        {
            // Picks a random hurt clip; an empty or null list plays nothing.
            int index = UnityEngine.Random.Range(0, m_lstHurtAudioClip.Count);
            index = index >= m_lstHurtAudioClip.Count ? m_lstHurtAudioClip.Count - 1 : index;
            audio.PlayOneShot(m_lstHurtAudioClip[index]);
        }
    }

    /// <summary>
    /// 播放待机声音
    /// </summary>
    private float m_fPlaySoundIntervals = 0.0f;
    protected void Update()
    {
        base.Update();
        if (Level.Instance.Player != null)
        {
            Vector3 posPlayer = Level.Instance.Player.Position;
            Vector3 posCurr = this.gameObject.transform.position;
            float fDistance = Vector3.Distance(posPlayer, posCurr);
            // Inside the range the timer is armed to the interval and counts down, and the idle
            // sound plays when it reaches zero. It rearms the next frame. Leaving the range resets
            // it, so coming back waits a full interval. With interval 5, the first sound comes
            // about 5 s after entering.
            if (fDistance < m_idleSoundPlayDist)
            {
                if (m_fPlaySoundIntervals <= 0.0f)
                {
                    m_fPlaySoundIntervals = m_idleSoundPlayIntervals;
                }
                else
                {
                    m_fPlaySoundIntervals -= Time.deltaTime;
                    if (m_fPlaySoundIntervals <= 0.0f)
                    {
                        audio.PlayOneShot(m_idleSound);
                    }
                }
            }
            else
            {
                m_fPlaySoundIntervals = 0;
            }
        }
    }

    protected void OnDestroy()
    {
        base.OnDestroy();
        // The HUD texts live under the HUD root, not under the enemy, so without this they would
        // outlive it.
        if (DamageText)
        {
            Destroy(DamageText.gameObject);
        }
        if (HeadDamageText)
        {
            Destroy(HeadDamageText.gameObject);
        }
    }

    public override void GuiProc()
    {
        // Draws an arrow at the screen edge pointing toward the enemy. It shows only with the FPS
        // layer enabled and within MaxDistance.
        if (m_texHint != null)
        {
            if (Level.Instance.Player.m_layerFps != null && Level.Instance.Player.m_layerFps.Enabled)
            {
                Vector2 leftOrUp;
                float distance = Vector3.Distance(Level.Instance.Player.m_layerFps.Camera.transform.position, transform.position);
                if (distance > MaxDistance)
                {
                    return;
                }
                // UI sizes are scaled to a 640-pixel reference height.
                float scaleRatio = Screen.height / 640f;
                if (CALVEFEN.GuiUtilities.CalculateOffScreenPosition(out leftOrUp, Level.Instance.Player.m_layerFps.Camera, transform.position, scaleRatio * 200))
                {
                    Rect rect = new Rect(leftOrUp.x - m_texHint.width * scaleRatio / 2.0f, leftOrUp.y - m_texHint.height * scaleRatio / 2.0f, m_texHint.width * scaleRatio, m_texHint.height * scaleRatio);
                    Color tempColor = GUI.color;
                    Matrix4x4 backup = GUI.matrix;
                    float alpha = Mathf.Clamp(1.0f - distance / MaxDistance, MinAlpha, MaxAlpha);
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    Vector2 centerPos = new Vector2(Screen.width / 2.0f, Screen.height / 2.0f);
                    // The angle from screen up, with y downward in GUI space, to the direction of
                    // the enemy. The sign of the cross product's z picks the side so the angle
                    // spans 0 to 360.
                    Vector2 left = leftOrUp - centerPos; // 指向我的方向.
                    Vector2 up = new Vector2(0, -1); // 指向上
                    float angle = Vector2.Angle(left, up);
                    angle = Vector3.Cross(left, up).z > 0.0f ? 360 - angle : angle;
                    GUIUtility.RotateAroundPivot(angle, leftOrUp);
                    GUI.DrawTexture(rect, m_texHint);
                    // Restores the GUI matrix and color so later GUI drawing is not rotated or
                    // faded.
                    GUI.matrix = backup;
                    GUI.color = tempColor;
                }
            }
        }
    }

    public override bool IsTurretAttackable()
    {
        // Turrets may always target enemies of this class.
        return true;
    }
}
