/*
 * Drives a NavMesh-based AI character through a coroutine-style state machine. Each state is a
 * shared marker object paired with an IEnumerable process that Update advances one step per frame;
 * when the process finishes, Update clears the state and runs its end action, usually
 * SetDefaultState. SetState decides which transitions are allowed: death is final, a skill can
 * only be cut short by death, and re-entering the current state is refused. Awake caches the
 * agent, animation controller and skills, and Start then enters the Appear state. The attack
 * process approaches the target, turns to face it and attacks on a cooldown, while animation
 * events deliver the actual damage through OnAnimationAttack and the skill callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


///////////////////////////////////////////////////////////////////////////////
//// class AiPawn
public abstract class AiPawn : Pawn, IAttackTarget
{
	#region Constants
	/// <summary>
	/// Minimum number of seconds DeathProcess waits before destroying the object, even when the
	/// death clip is shorter.
	/// </summary>
	protected const float DyingWaitTime = 2.0f;
	/// <summary>
	/// How far, in world units, the target may move from the position the current approach path was
	/// planned for before AttackProcess plans a new path.
	/// </summary>
	protected const float RepathDistance = 1.0f;
	#endregion

	#region Public properties
	/// <summary>
	/// 攻击距离(世界单位)
	/// </summary>
	public float m_attackRadius;
	/// <summary>
	/// 攻击速度(攻击间隔时间,单位：秒)
	/// </summary>
	public float m_attackSpeed;
	/// <summary>
	/// 攻击力
	/// </summary>
	public float m_attackPower;
	/// <summary>
	/// 跑步动画带来的感受非常固定，请看游戏官方的做法.
	/// 此选项让animationClip.speed和nav.maxSpeed统一，让跑步带来更好的感受.
	/// </summary>
	public AiPawn.MovementAnimation m_movementAnimation;
	/// <summary>
	/// 播放受击动画的几率,设置0则不播放
	/// </summary>
	public float m_PlayHurtAnimChoice = 1.0f;

	/// <summary>
	/// Ai导航器
	/// </summary>
	protected UnityEngine.NavMeshAgent m_nav;
	/// <summary>
	/// AI动作控制器
	/// </summary>
	protected AIAnimationController m_animController;

	/// <summary>
	/// 当前攻击的目标
	/// </summary>
	private IAttackTarget m_attackTarget;
	#endregion

	#region Derived class members
	/// <summary>
	/// 当前状态枚举器,靠IEnumerator YieldReturn实现状态.
	/// 通持续的调用MoveNext,状态机开始工作
	/// 取到了下一个状态,或者结束以后,m_state变为null
	/// </summary>
	protected AiPawn.StateBase m_state;
	/// <summary>
	/// 当前状态过程,靠IEnumerator YieldReturn实现状态.
	/// 通持续的调用MoveNext,状态机开始工作
	/// 取到了下一个状态,或者结束以后,m_stateProcess为null
	/// </summary>
	protected System.Collections.IEnumerator m_stateProcess;
	/// <summary>
	/// 状态结束以后的动作
	/// </summary>
	protected System.Action m_stateEnd;
	/// <summary>
	/// 下一个路点
	/// </summary>
	protected WayPoint m_nextWayPoint;

	/// <summary>
	/// 上次攻击的时间
	/// </summary>
	protected float m_lastAttackTime;

	/// <summary>
	/// 暂停时，用来备份导航的速度值
	/// </summary>
	protected Vector3 m_navVelocityBackup;

	/// <summary>
	/// 阴影实体物体
	/// </summary>
	protected UnityEngine.Transform m_shadow;
	/// <summary>
	/// 角色的模型形状
	/// </summary>
	protected UnityEngine.Transform m_mesh;

	/// <summary>
	/// 技能列表
	/// </summary>
	protected Skill[] m_skills;
	/// <summary>
	/// 当前使用技能
	/// </summary>
	protected Skill m_currentSkill;
	/// <summary>
	/// 设置一个能力伤害的特效
	/// </summary>
	public CALVEFEN.SocketedEffect m_attackEffect;
	#endregion

	#region Derived class methods
	/// <summary>
	/// 设置缺省的状态
	/// </summary>
	protected abstract void SetDefaultState();
	#endregion

	#region Actor abstract methods
	public float Height
	{
		get
		{
			// Returns 0 until Awake has cached the agent.
			return m_nav == null? 0.0f : m_nav.height;
		}
	}
	#endregion

	#region Pawn methods
	/// <summary>
	/// Unity message
	/// </summary>
	protected override void Awake()
	{
		this.m_nav = this.GetComponent<UnityEngine.NavMeshAgent>();
		this.InitAnimController();
		// 设置阴影部分
		m_shadow = transform.Find("Shadow");
		m_mesh = transform.Find("Mesh");
		// The attack approach stops at the target radius plus this agent's radius, so the attack
		// radius must exceed the agent radius. For example, with an agent radius of 0.5, an attack
		// radius of 0.4 and a target radius of 0.5, the approach stops at 1.0 but the attack range
		// ends at 0.9.
		if (this.m_attackRadius <= this.m_nav.radius)
		{
			throw new System.InvalidOperationException(
				string.Format("Game object '{0}': attackRadius({1}) <= nav.radius ({2})",
					this.name,
					this.m_attackRadius,
					this.m_nav.radius));
		}
		base.Awake();

		// Backdates the last attack by one full interval, so the elapsed-time check passes on the
		// very first attack.
		this.m_lastAttackTime = UnityEngine.Time.time - this.m_attackSpeed;

		InitSkills();
	}

    /// <summary>
    /// 重要内容:首次设置状态必须在这里
    /// </summary>
	protected override void Start()
	{
		base.Start();

		// Appear runs first. When its process ends, Update calls SetDefaultState, and until then
		// TakeDamage ignores hits.
		this.SetState(AiPawn.AppearState, this.AppearProcess(), new System.Action(this.SetDefaultState));
	}

	/// <summary>
	/// 初始化角色动画控制器
	/// </summary>
	virtual public void InitAnimController()
	{
		this.m_animController = new AIAnimationController(this);
	}
	/// <summary>
	/// 初始化技能列表
	/// </summary>
	public void InitSkills()
	{
		// 获取全部技能列表
		m_skills = this.GetComponentsInChildren<Skill>();
		if (m_skills != null)
		{
			// 将技能列表的使用者设置正当前对象，并进行初始化
			foreach (Skill skl in m_skills)
			{
				// Each skill gets this pawn as its user before its own Init runs.
				skl.User = this;
				skl.Init();
			}
		}
	}

	/// <summary>
	/// Unity message
	/// * 持续以此调用状态机的MoveNext方法
	/// </summary>
	protected void Update()
	{
		base.Update();

		// One process step per frame, so every yield in a process waits exactly one frame.
		if (this.m_stateProcess != null)
		{
			System.Collections.IEnumerator temp = this.m_stateProcess;
			// If the step itself called SetState, m_stateProcess now holds the new process. The
			// identity check keeps that new state from being cleared just because the old
			// enumerator returned false.
			if (!this.m_stateProcess.MoveNext() && this.m_stateProcess == temp)
			{
				// The state is cleared before the end action runs, so an end action that calls
				// SetState is not blocked by the rules for the state that just finished.
				this.m_state = null;
				this.m_stateProcess = null;
				if (this.m_stateEnd != null)
				{
					this.m_stateEnd();
				}
			}
		}
	}
	#endregion

	#region Utilities
	/// <summary>
	/// 设置当前状态,如果首次设置不允许返回null
	/// 返回null表示拒绝进入该状态
	/// </summary>
	protected virtual bool SetState(
		AiPawn.StateBase state,
		System.Collections.IEnumerable process,
		System.Action endAction = null)
	{
		// Death cannot be left, and no other transition is accepted once it is entered.
		if (this.m_state == DeathState)
		{
			return false;
		}
		// A second request for the current state is refused, so its running process is not
		// restarted.
		if (m_state == state)
		{
			return false;
		}
		// While a skill runs, only death can replace it. Otherwise the skill ends through its own
		// process and OnSkillEnd.
		if (m_state == SkillState && state != DeathState)
		{
			return false;
		}
		// 设置了技能状态才需要用
		if (state != SkillState)
		{
			// UseSkill and CheckSkillTrigger set m_currentSkill only after this call succeeds, so
			// any non-skill state leaves it null.
			m_currentSkill = null;
		}

		if (m_state != null)
		{
			// Gives the outgoing state its Clear hook before the switch.
			m_state.Clear();
		}
		this.m_state = state;
		this.m_stateEnd = endAction;
		// A null process leaves m_stateProcess null, so Update never ends the state or runs the
		// end action; the state stays until the next SetState.
		this.m_stateProcess = process == null ? null : process.GetEnumerator();

		return true;
	}
	#endregion

	#region IAttackTarget methods
	/// <summary>
	/// 获得被打攻击点
	/// </summary>
	public override Vector3 AttackPoint
	{
		get
		{
			// Three quarters of the agent height above the base; for example, a height of 2 gives
			// a point 1.5 units up.
			return base.transform.position + Vector3.up * (m_nav.height * 0.75f);
		}
	}
	/// <summary>
	/// 发生伤害时.游戏逻辑上的调用
	/// </summary>
	protected override void OnDamage(UnityEngine.Transform part)
	{
		string hurtAnim = this.GetHurtAnim(part);
		// An empty name means no hurt reaction, so the current state continues undisturbed.
		if (hurtAnim == string.Empty)
		{
			return;
		}
		// The hurt clip plays only if the transition was accepted, for example not while dying or
		// using a skill.
		if (this.SetState(AiPawn.DamageState, this.DamageProcess(hurtAnim), new System.Action(this.SetDefaultState)))
		{
			this.AnimController.Play(hurtAnim);
		}
	}

	/// <summary>
	/// 实现获得被打的动作
	/// </summary>
	protected virtual string GetHurtAnim(Transform part)
	{
		// Monster可以通过
		// m_PlayHurtAnimChoice 来设置出现几率,不出现击中目标动画可以设置0
		if (UnityEngine.Random.value > m_PlayHurtAnimChoice
		    || m_bNoPlayHurtAnim)
		{
			// Random.value lies in [0,1], so a chance of 1 always passes this check and a chance
			// of 0 almost never does.
			return string.Empty;
		}

		return AnimController.RandomHurt;
	}

	/// <summary>
	/// 实现获得被打的动作
	/// </summary>
	private System.Collections.IEnumerable DamageProcess(string hurtClipName)
	{
		this.StopNav();
		this.AnimController.Play(this.AnimController.Idle, UnityEngine.PlayMode.StopSameLayer);
		// The damage state lasts as long as the hurt clip is playing; then the end action returns
		// the pawn to its default state.
		while (this.AnimController.IsPlaying(hurtClipName))
		{
			yield return null;
		}
	}
	/// <summary>
	/// DestroySelf 实现是Pawn的基类提供，由子类调用以实现自我毁灭
	/// </summary>
	protected void DestroySelf()
	{
		this.SetHp(0);// 切换到OnDeath状态
	}
	/// <summary>
	/// 目标死亡,游戏逻辑上的调用
	/// </summary>
	protected override void OnDeath()
	{
		// The delay comes from the death clip's length. No end action is given, because the
		// process destroys the object.
		this.SetState(AiPawn.DeathState, this.DeathProcess(this.PlayDeathAnimation()), null);
	}

	/// <summary>
	/// 播放死亡动画,并返回时间
	/// </summary>
	protected float PlayDeathAnimation()
	{
		string RandomDeath = this.AnimController.RandomDeath;
		this.AnimController.CrossFade(RandomDeath);
		// Length in seconds of the chosen clip, read back through the animation assist.
		return this.AnimController.Assist[RandomDeath].length;
	}

	/// <summary>
	/// 实现默认的死亡状态
	/// </summary>
	protected System.Collections.IEnumerable DeathProcess(float delayTime)
	{
		// 游戏逻辑相关
		this.UnregisterFromLevel();
		// Colliders are removed so the corpse no longer receives hits while it waits.
		CALVEFENCommon.RemoveCollider(transform);

		// 取消阴影
		if (m_shadow)
		{
			m_shadow.gameObject.SetActive(false);
		}
		// 关闭血条
		BloodBar.gameObject.SetActive(false);

		// AI禁用
		this.m_nav.enabled = false;

		// 延迟时间
		float timer = UnityEngine.Mathf.Max(delayTime, AiPawn.DyingWaitTime);
		// Waits max(clip length, DyingWaitTime); for example, a 1.2 s clip waits 2.0 s and a 3.0 s
		// clip waits 3.0 s.
		while (timer > 0f)
		{
			yield return null;
			timer -= UnityEngine.Time.deltaTime;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
	#endregion

	#region AI methods
	/// <summary>
	/// 处理材质淡出过程
	/// </summary>
	protected virtual System.Collections.IEnumerable AppearProcess()
	{
		// The default appearance lasts one frame: the first MoveNext yields, the second returns
		// false.
		yield return null;
	}
	/// <summary>
	/// 处理攻击流程
	/// </summary>
	protected virtual System.Collections.IEnumerable AttackProcess(IAttackTarget attackTarget)
	{
		this.AttackTarget = attackTarget;
		this.StopNav();
		// Each pass runs approach, turn and attack in order. A break ends the whole process, and a
		// continue restarts from the approach with a fresh target snapshot.
		while (!this.TargetChanged)
		{
			bool stop = false;
			bool repath = false;
			// Snapshot of the target position, used both for the repath threshold and for the turn
			// angle.
			Vector3 targetPos = this.AttackTarget.Position;
			// 接近目标
			if (!this.InAttackRange(this.AttackTarget))
			{
				// The nested move process is stepped by hand so target and range checks can run
				// between its frames.
				System.Collections.IEnumerator steps = this.MoveToProcess(
					this.AttackTarget.Position,
					this.AttackTarget.EntityRadius).GetEnumerator();
				while (steps.MoveNext())
				{
					// A triggered skill replaces this process through SetState, and Update then
					// stops advancing it.
					this.CheckSkillTrigger();
					yield return null;
					if (this.TargetChanged)
					{
						this.StopNav();
						stop = true;
						break;
					}
					// Stops early once well inside range. With an attack radius of 2 and a target
					// radius of 0.5, the range is 2.5 and the approach ends at 1.9 or closer.
					if (InAttackRange(this.AttackTarget, this.m_attackRadius * 0.3f))
					{
						break;
					}

					// The target has moved at least RepathDistance from the snapshot, so the outer
					// loop plans a new path toward its current position.
					if (Vector3.Distance(targetPos, this.AttackTarget.Position) >= AiPawn.RepathDistance)
					{
						// 接近目标过程中,如果太远则重新寻路径
						repath = true;
						break;
					}
				}
				if (stop)
				{
					break;
				}
				if (repath)
				{
					continue;
				}
			}
			this.StopNav();
			this.AnimController.Play(this.AnimController.RandomWalk, 1.0f, 0.3f);
			// 基础动画面朝目标
			float angle = this.Angle(targetPos);
			// The turn is driven by SpeedValue with the agent's angularSpeed. Each delta it
			// reports is applied as a Y rotation, and the loop runs while Tick returns true.
			CALVEFEN.SpeedValue speedValue = new CALVEFEN.SpeedValue(angle: angle, speed: this.m_nav.angularSpeed, action: delegate(float value, float delta)
				{
					base.transform.Rotate(0f, delta, 0f);
					return true;
				});
            while (speedValue.Tick(UnityEngine.Time.deltaTime))
            {
                if (CheckSkillTrigger())
                {
                    yield return null;
                }

                if (TargetChanged)
                {
                    AnimController.CrossFade(this.AnimController.Idle);
                    stop = true;
                    break;
                }
                // Leaving the plain attack range during the turn sends the pawn back to the
                // approach.
                if (!InAttackRange(AttackTarget, 0.0f))
                {
                    AnimController.CrossFade(this.AnimController.Idle);
                    repath = true;
                    break;
                }
                yield return null;
            }
            if (stop)
            {
                break;
            }
            if (repath)
            {
                continue;
            }
            AnimController.CrossFade(this.AnimController.Idle);
			// 面对与正为上,开始攻击
			while (true)
			{
				if (CheckSkillTrigger())
				{
					// 马上为Attack让路
					yield return null;
				}
				// 状态打断
				if (this.TargetChanged)
				{
					stop = true;
					break;
				}
				// 目标移动
				if (!InAttackRange(this.AttackTarget, 0.0f))
				{
					// The target stepped out of range, so the outer loop approaches it again
					// instead of ending the attack.
					break;
				}
				// 攻击
				if ((UnityEngine.Time.time - this.m_lastAttackTime) >= this.m_attackSpeed)
				{
					OnPreAttack();
					// Only starts the clip; the damage itself is dealt later by the
					// OnAnimationAttack animation event.
					this.AttackOnce();
					this.m_lastAttackTime = UnityEngine.Time.time;
					while (this.AnimController.IsPlaying(this.AnimController.Attack))
					{
						this.RotationToTarget();
						yield return null;
					}
				}
				this.RotationToTarget();
				yield return null;
			}
			if (stop)
			{
				break;
			}
		}
		// Reached only through a break on a changed target; the pawn then drops the target and
		// returns to its default state.
		this.AttackTarget = null;
		this.SetDefaultState();
	}

	/// <summary>
	/// 根据指定一个攻击目标,获取攻击目标的体质
	/// </summary>
	/// <param name="attackTarget"></param>
	public float GetAttackRange(IAttackTarget attackTarget)
	{
		if (attackTarget == null)
		{
			return 0.0f;
		}
		// 射弹类攻击的时候需要放在后面
		float attackRange = m_attackRadius + attackTarget.EntityRadius;
		return attackRange;
	}

	/// <summary>
	/// 判断当前角色是否已经走进攻击范围内
	/// </summary>
	/// <param name="attackTarget"></param>
	public virtual bool InAttackRange(IAttackTarget attackTarget, float closerDistance = 0)
	{
		if (attackTarget == null)
		{
			return false;
		}
		float distance = AiPawn.Distance2D(base.transform.position, attackTarget.Position);
		float attackRange = GetAttackRange(attackTarget);
		// closerDistance shrinks the accepted range, letting callers require a position deeper
		// inside it.
		return distance <= (attackRange - closerDistance);
	}

	/// <summary>
	/// 忽略Y轴,计算平面之间的距离
	/// </summary>
	/// <param name="pos1">Position1</param>
	/// <param name="pos2">Position2</param>
	protected static float Distance2D(Vector3 pos1, Vector3 pos2)
	{
		// Height is ignored, so a target above or below still counts as in range.
		return UnityEngine.Vector2.Distance(
			new UnityEngine.Vector2(pos1.x, pos1.z),
			new UnityEngine.Vector2(pos2.x, pos2.z));
	}

	/// <summary>
	/// 预留的给子类实现的,用于检查目标是否已经更替.
	/// 比如巡逻目标丢失,需要返回true
	/// </summary>
	/// <returns></returns>
	public virtual bool IsTargetChange()
	{
		return false;
	}
	/// <summary>
	/// 检查当前的目标.是否是不可能有交集的.
	/// 通过检查is_death,或者IsTargetChange返回,无条件终止原先的操作
	/// </summary>
	/// <returns></returns>
	protected bool TargetChanged
	{
		get
		{
			bool bChange = false;
			// Equals(null) also catches destroyed Unity objects held behind the interface.
			if (this.AttackTarget == null || this.AttackTarget.Equals(null))
			{
				bChange = true;
			}
			// 目标物体已经消失掉的情况
			else if (this.AttackTarget is UnityEngine.MonoBehaviour && !(this.AttackTarget as UnityEngine.MonoBehaviour))
			{
				bChange = true;
			}
			else if (this.AttackTarget is IEnemyTarget && (this.AttackTarget as IEnemyTarget).Invincible)
			{
				bChange = true;
			}
			else if (AttackTarget.IsDied)
			{
				bChange = true;
			}
			else if (this.IsTargetChange())
			{
				bChange = true;
			}
			// Runs on every read, so each frame's check also notifies derived classes, passing
			// false when nothing changed.
			EventChangedTarget(bChange);	// 事件触发，便于子类实现功能
			return bChange;
		}
	}
	/// <summary>
	/// 默认什么也不做，子类通过重载这个方法，增加功能
	/// </summary>
	/// <param name="bChange"></param>
	protected virtual void EventChangedTarget(bool bChange)
	{
	}
	/// <summary>
	/// 设置攻击目标
	/// </summary>
	public virtual IAttackTarget AttackTarget
	{
		get
		{
			// Dead targets are dropped on read, so after the target dies this returns null and
			// TargetChanged reports true.
			if (this.m_attackTarget == null || this.m_attackTarget.IsDied)
			{
				this.m_attackTarget = null;
			}
			return this.m_attackTarget;
		}
		set
		{
			this.m_attackTarget = value;
		}
	}
	/// <summary>
	/// 面对目标物体
	/// </summary>
	public void RotationToTarget()
	{
		if (AttackTarget != null && !AttackTarget.Equals(null))
		{
			// 弄个Y轴=0来过滤垂直方向,防止面对方向的角度偏差
			Vector3 v = AttackTarget.Position - base.transform.position;
			v.y = 0.0f;
			// Interpolates by deltaTime*10 each frame; at 60 fps that covers about a sixth of the
			// remaining angle per frame.
			base.transform.forward = Vector3.Slerp(base.transform.forward, v, UnityEngine.Time.deltaTime * 10.0f);
		}
	}
	/// <summary>
	/// 攻击一次
	/// </summary>
	protected virtual void AttackOnce()
	{
		AnimController.CrossFade(this.AnimController.Attack);
	}
    /// <summary>
    /// 动画回调方法,攻击
    /// </summary>
    public virtual void OnAnimationAttack()
    {
        if (!TargetChanged)
        {
            // Damage lands at the event frame, and only if the target is still valid; it uses
            // m_attackPower at the target's AttackPoint.
            AttackTarget.TakeDamage(this, m_attackPower, null, AttackTarget.AttackPoint);
            OnPostAttack();
        }
    }
    /// <summary>
    /// 动画回调方法,射弹
    /// </summary>
    public virtual void OnAnimationProject()
	{
	}

    /// <summary>
    /// 动画回调方法,使用技能
    /// </summary>
    public void	OnAnimationSkill(string name)
	{
		// Animation skill events are forwarded only while a skill is active.
		if (m_currentSkill != null)
		{
			m_currentSkill.OnAnimation(name);
		}
	}

	/// <summary>
	/// 使用技能
	/// 如果返回False则说明没有技能.
	/// 如果True,则启动了技能
	/// </summary>
	public bool UseSkill(System.Type type)
	{
		foreach (Skill skl in m_skills)
		{
			// Matches the exact runtime type, so derived skill types are not selected.
			if (skl.GetType() != type)
			{
				continue;
			}
			// 设置状态为使用技能
			if (SetState(SkillState, skl.Process(), OnSkillEnd))
			{
				skl.OnSkillStart();
				// 启动成功
				m_currentSkill = skl;
				return true;
            }
		}
		return false;
	}
    /// <summary>
    /// 技能状态转换判别
    /// </summary>
    public bool CheckSkillTrigger()
	{
		// Only checked when no skill is active. The first skill in m_skills order whose trigger
		// fires and whose state is accepted wins.
		if (m_currentSkill == null && m_skills != null)
		{
			foreach (Skill skl in m_skills)
			{
				if (skl.CheckTrigger() && SetState(SkillState, skl.Process(), OnSkillEnd))
				{
					skl.OnSkillStart();
					m_currentSkill = skl;
					return true;
				}
			}
		}
		return false;
	}
    /// <summary>
    /// 结束当前技能，并且回到默认的攻击状态
    /// </summary>
    public virtual void OnSkillEnd()
	{
		// Runs as the skill state's end action. Update has already cleared m_state, so
		// SetDefaultState is not blocked by the skill rule.
		if (m_currentSkill != null)
		{
			m_currentSkill.OnSkillEnd();
			m_currentSkill = null;
		}
		SetDefaultState();
	}

    /// <summary>
    /// 使用技能攻击一次，有时候一个攻击式的技能，会连续攻击几次
    /// 一般情况下这个不会被调用，使用了FAB的技能，通过调用基类的AttackOnce
    /// 来调用自身方法来回调FAB的动画，而这个方法则作为SkillAttack动作事件的回调处理
    /// </summary>
    public virtual void OnAnimationSkillAttack()
    {
    }

    /// <summary>
    /// 攻击之前触发的处理
    /// </summary>
    public virtual void OnPreAttack()
    {
        // Plays the configured effect each time an attack begins, before the attack clip starts.
        m_attackEffect.Play();
    }
    /// <summary>
    /// 攻击之后触发的处理
    /// </summary>
    public virtual void OnPostAttack()
    {
    }
    #endregion

	#region NavAgent
	/// <summary>
	/// Set by MoveTo and read by MoveToPositionProcess, which carries the move arguments into the
	/// process.
	/// </summary>
	private Vector3 m_desination;	// 目的地
	private float m_stopDistance;	// 到达终点时,离目标点的距离,用于提前停止

	/// <summary>
	/// 内部处理移动过程
	/// </summary>
	protected System.Collections.IEnumerable	MoveToProcess(
		Vector3 pos,
		float stoppingDistance,
		bool keepSpeed = true,
		bool stopbystone = false)
	{
		// Changing the destination drops the agent's speed to zero, so the previous speed is saved
		// and restored once movement restarts.
		float initSpeed = keepSpeed ? (this.m_nav.velocity.magnitude) : 0.0f;	// 更改目标会导致速度迅速减小到0,此方法保存下之前的速度
		this.m_nav.velocity = Vector3.zero;
		// Stop distance is measured between edges; a target radius of 0.5 plus an own radius of
		// 0.4 stops at 0.9 from the target's centre.
		stoppingDistance += m_nav.radius;
		this.m_nav.destination = pos;
		// Waits for the new path to be computed before resuming the agent.
		while (this.m_nav.pathPending)
		{
			yield return null;
		}
		this.m_nav.Resume();
		while (Distance2D(pos, transform.position) > stoppingDistance && !m_nav.isPathStale)
		{
			// 设置之前保存下的速度,只有第一次设置有效
			if (initSpeed > 0.0f && this.m_nav.velocity != Vector3.zero)
			{
				// The saved speed is applied once, after the agent has started moving along the
				// new path.
				this.m_nav.velocity = m_nav.velocity.normalized * initSpeed;
				initSpeed = 0.0f;
			}
			UpdateMovementAnimation();
			yield return null;
			// 路径不完整且已经停下时,结束移动
			if (stopbystone && this.m_nav.pathStatus == UnityEngine.NavMeshPathStatus.PathPartial)
			{
				if (this.m_nav.velocity.magnitude <= 0.0f)
				{
					break;
				}
			}
		}
		this.StopNav();
	}
	private void UpdateMovementAnimation()
	{
		float speed = this.m_nav.velocity.magnitude;
		if (speed <= 0.0f)	// FIY: 这个需要的是向量的模
		{
			this.AnimController.CrossFade(this.AnimController.Idle);
			return;
		}
		float playbackSpeed;
		// With the defaults and a maxSpeed of 4, a speed of 1 walks at 1.5x, while a speed of 3
		// runs at 1.0x.
		if (m_movementAnimation.Dispatch(speed, m_nav.speed, out playbackSpeed))
		{
			this.AnimController.ContinuousPlay(this.AnimController.RandomWalk, playbackSpeed, AnimController.Walk);
		}
		else
		{
			this.AnimController.ContinuousPlay(this.AnimController.RandomRun, playbackSpeed, this.AnimController.Run);
		}
	}
	/// <summary>
	/// 停止移动
	/// </summary>
	public void StopNav()
	{
		// Inactive objects are skipped, as are agents that are missing or disabled.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (this.m_nav != null && this.m_nav.enabled)
		{
			this.m_nav.Stop(true);
		}
	}
	/// <summary>
	/// 恢复继续移动
	/// </summary>
	public void ResumeNav()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (this.m_nav != null && this.m_nav.enabled)
		{
			this.m_nav.Resume();
		}
	}
	/// <summary>
	/// 巡逻过程
	/// </summary>
	protected virtual System.Collections.IEnumerable	CruiseProcess()
	{
		bool interrupted = false;
		// Follows the WayPoint.Next chain until it reaches null, moving to each point with zero
		// extra stop distance.
		while (m_nextWayPoint)
		{
			Vector3 pos = m_nextWayPoint.transform.position;
			System.Collections.IEnumerator steps = this.MoveToProcess(pos, 0.0f).GetEnumerator();
			while (steps.MoveNext())
			{
				yield return null;
				if (this.TargetChanged)
				{
					// SetDefaultState replaces the process from inside this step. The rest of the
					// code here still runs in the same MoveNext call, and Update's identity check
					// keeps the new state.
					this.SetDefaultState();
					interrupted = true;
					break;
				}
			}
			if (interrupted)
			{
				break;
			}
			// Advances only after arriving at the current point.
			m_nextWayPoint = m_nextWayPoint.Next;
		}
		if (!interrupted)
		{
			// The end-of-route hook runs only when the route was completed without interruption.
			this.OnPostCruise();
		}
		this.StopNav();
		this.AttackTarget = null;
	}

	/// <summary>
	/// 外部移动触发
	/// </summary>
	public void MoveTo(Vector3 pos, float stopDistance)
	{
		this.m_desination = pos;
		this.m_stopDistance = stopDistance;
		// The arrival settings are stored before SetState, because the process reads them from the
		// fields.
		this.SetState(AiPawn.MoveState, this.MoveToPositionProcess(), new System.Action(this.SetDefaultState));
	}

	/// <summary>
	/// 内部移动过程
	/// </summary>
	protected virtual System.Collections.IEnumerable	MoveToPositionProcess()
	{
		System.Collections.IEnumerator steps = this.MoveToProcess(this.m_desination, this.m_stopDistance).GetEnumerator();
		while (steps.MoveNext())
		{
			yield return null;
		}
		// Idle is played on arrival, or when the move ends because the path went stale.
		this.AnimController.Play(this.AnimController.Idle, UnityEngine.PlayMode.StopSameLayer);
	}
	protected virtual void OnPostCruise()
	{
	}
	/// <summary>
	/// 下一个路点
	/// </summary>
	public WayPoint NextWayPoint
	{
		get
		{
			return m_nextWayPoint;
		}
		set
		{
			m_nextWayPoint = value;
		}
	}
	#endregion

	#region Misc
	/// <summary>
	/// 检查指定模型是否已经在路径导航的范围内.用到单位向量
	/// http://msdn.microsoft.com/en-us/library/bb538545.aspx
	/// * 先取得与目标向量在平面上的投影,然后只考虑二维空间
	/// </summary>
	/// <param name="target">目标向量，值必须是在本地坐标系内</param>
	/// <returns>水平夹角，单位为度</returns>
	public float Angle(Vector3 target)
	{
		// A target at the pawn's own position has no direction, so 0 is returned.
		if (target == transform.position
			|| Mathf.Approximately(Vector3.Distance(target, transform.position), 0.0f))
		{
			return 0.0f;
		}
		// The point is converted into local space, so x is rightward and z is forward.
		// Vector2.Angle gives 0 to 180, made negative on the left; a target to the right gives 90
		// and one to the left gives -90.
		Vector3 lv = transform.InverseTransformPoint(target);
		Vector2 lv2 = new UnityEngine.Vector2(lv.x, lv.z);
		float angle = Vector2.Angle(lv2, Vector2.up);
		if (lv2.x < 0.0f)
		{
			angle = -angle;
		}
		return angle;
	}
	#endregion

	#region Public methods
	/// <summary>
	/// It will work on the fly.
	/// </summary>
	public void SpeedUp(float fAccelAdd, float fSpeedAdd)
	{
		// Additive changes; a SpeedDown call with the same amounts restores the previous values.
		this.m_nav.speed += fSpeedAdd;
		this.m_nav.acceleration += fAccelAdd;
	}
	/// <summary>
	/// It will work on the fly.
	/// </summary>
	public void	SpeedDown(float fAccelAdd, float fSpeedAdd)
	{
		this.m_nav.speed -= fSpeedAdd;
		this.m_nav.acceleration -= fAccelAdd;
	}
	public float GetSpeed()
	{
		return this.m_nav.speed;
	}

	public override bool Pause
	{
		set
		{
			// Setting the same value again does nothing, so the backed-up velocity is not
			// overwritten.
			if (base.Pause == value)
			{
				return;
			}
			base.Pause = value;
			// Branches on this component's enabled flag as left by the base setter: when enabled,
			// the agent resumes and the saved velocity is restored; otherwise, the velocity is
			// saved and the agent stopped.
			if (this.m_nav.enabled)
			{
				if (this.enabled)
				{
					this.m_nav.Resume();
					this.m_nav.velocity = this.m_navVelocityBackup;
				}
				else
				{
					this.m_navVelocityBackup = this.m_nav.velocity;
					this.m_nav.Stop(true);
				}
			}
			// The legacy Animation component follows the same enabled flag, so clips freeze with
			// the pawn.
			AnimController.Assist.animation.enabled = base.enabled;
		}
	}
	#endregion

	#region Misc Awaking

	protected NavMeshAgent NavAgent
	{
		get
		{
			return this.m_nav;
		}
	}
	public AIAnimationController AnimController
	{
		get
		{
			return m_animController;
		}
	}
	protected StateBase State
	{
		get
		{
			return m_state;
		}
	}
	/// <summary>
	/// 返回是否正在遇敌过程中
	/// </summary>
	public bool IsAppearing()
	{
		return m_state == AiPawn.AppearState;
	}
	#endregion

	#region IAttackTarget
	/// <summary>
	/// 获取AI坐标
	/// </summary>
	public Vector3 Position
	{
		get
		{
			// 这里实现的是Enemy的坐标为底座坐标
			return transform.position;
		}
	}
	/// <summary>
	/// 获取AI实体半径
	/// </summary>
	public float EntityRadius
	{
		get
		{
			// Other pawns add this to their attack radius in GetAttackRange.
			return this.NavAgent.radius;
		}
	}
	/// <summary>
	/// 自处理打击效果
	/// </summary>
	public bool TakeDamage(Actor Instigator, float attackPower, Vector3 point)
	{
		// Hits are ignored while the pawn is appearing, and false is returned.
		if (m_state == AiPawn.AppearState)
		{
			return false;
		}
		return TakeDamage(Instigator, attackPower, null, point);
	}
	#endregion

	#region Debug
	protected virtual void OnDrawGizmos()
	{
		// Draws only the pawn's own attack radius, without the target radius added in
		// GetAttackRange.
		Gizmos.DrawWireSphere(transform.position, m_attackRadius);
	}
	#endregion

	#region IAttackTarget
	float IAttackTarget.HP { get { return HP; } }
	#endregion

	#region AI Classes

	[Serializable]
	public class MovementAnimation
	{
		/// <summary>
		/// m_nav.speed = m_nav.speed * playbackSpeed.
		/// playbackSpeed: [min, max)
		/// curSpeed / m_nav.speed > m_runSpeedPercentThreshold --> run
		/// </summary>
		public MovementAnimation()
			: base()
		{
		}

		public bool Dispatch(float speed, float maxSpeed, out float playbackSpeed)
		{
			// The run threshold is a fraction of maxSpeed. Below it, walk playback scales linearly
			// from the walk minimum to the walk maximum; above it, run playback scales from the
			// run minimum to the run maximum.
			float speedThreshold = m_runSpeedPercentThreshold * maxSpeed;
			if (speed < speedThreshold)
			{
				float percent = speed / speedThreshold;
				playbackSpeed = m_walkMinPlaybackSpeed + percent * (m_walkMaxPlaybackSpeed - m_walkMinPlaybackSpeed);
				return true;
			}
			float percent2 = (speed - speedThreshold) / (maxSpeed - speedThreshold);
			playbackSpeed = m_runMinPlaybackSpeed + percent2 * (m_runMaxPlaybackSpeed - m_runMinPlaybackSpeed);
			return false;
		}

		/// <summary>
		/// 步行动画最小速度值
		/// </summary>
		public float m_walkMinPlaybackSpeed = 1.0f;
		/// <summary>
		/// 步行动画最大速度值
		/// </summary>
		public float m_walkMaxPlaybackSpeed = 2.0f;
		/// <summary>
		/// 跑步动画最小速度值
		/// </summary>
		public float m_runMinPlaybackSpeed = 1.0f;
		/// <summary>
		/// 跑步动画最大速度值
		/// </summary>
		public float m_runMaxPlaybackSpeed = 1.0f;
		/// <summary>
		/// 跑步动画最小速度值
		/// 比率,只有大于的时候才使用跑步动画
		/// </summary>
		public float m_runSpeedPercentThreshold = 0.5f;
	}

    /// <summary>
    /// 状态枚举
    /// </summary>
    protected class StateBase
    {
        public StateBase() : base()
        { 
        }
        /// <summary>
        /// Called by SetState on the outgoing state; does nothing by default.
        /// </summary>
        public virtual void Clear()
        {
        }
    }
    protected class State_Attack : AiPawn.StateBase
    {
    }
    protected class State_AttackToMove : AiPawn.StateBase
    {
    }
    protected class State_Move : AiPawn.StateBase
    {
    }
    protected class State_Cruise : AiPawn.StateBase
    {
    }
    protected class State_Damage : AiPawn.StateBase
    {
    }
    protected class State_Death : AiPawn.StateBase
    {
    }
    protected class State_Appear : AiPawn.StateBase
    {
    }
    protected class State_Disappear : AiPawn.StateBase
    {
    }
    protected class State_Skill : AiPawn.StateBase
    {
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Static single instances shared by every pawn. SetState compares them by identity, so they
    /// carry no per-pawn data.
    /// </summary>
    protected static readonly State_Attack AttackState = new State_Attack();
    protected static readonly State_AttackToMove AttackToMoveState = new State_AttackToMove();
    protected static readonly State_Move MoveState = new State_Move();
    protected static readonly State_Cruise CruiseState = new State_Cruise();
    protected static readonly State_Damage DamageState = new State_Damage();
    protected static readonly State_Death DeathState = new State_Death();
    protected static readonly State_Appear AppearState = new State_Appear();
    protected static readonly State_Skill SkillState = new State_Skill();
    #endregion
}
