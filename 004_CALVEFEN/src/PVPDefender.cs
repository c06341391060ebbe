/*
 * Drives a computer-team enemy that fights with up to four weapons from the profile's defender
 * loadout, choosing among them, reloading and strafing while it shoots. Awake sets max HP from the
 * match role level and creates each weapon under the left or right attack mount. Start names the
 * pawn and calls SelectWeapon, which queues SwitchWeaponProcess to put away the current gun, bind
 * the new one and play its select animation. AttackProcess moves to a spot from which a ray
 * reaches the target, turns, then fires on the gun's shoot interval and sometimes sidesteps while
 * still firing. AttackOnce keeps a fired projectile hidden in m_projectile until the attack
 * animation event OnAnimationAttack launches it, or deals direct damage when there is no
 * projectile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;
using Random = UnityEngine.Random;

public class PVPDefender : Enemy
{
    /// <summary>
    /// Weapon mount points: bows are parented under the left one and all other guns under the right
    /// one. TransAttack follows whichever mount the current weapon uses and is the origin for hit
    /// rays and projectiles.
    /// </summary>
    public Transform transAttackRight = null;
    public Transform transAttackLeft = null;
    public Transform TransAttack { get;set;}
    /// <summary>
    /// Number of defender loadout slots LoadWeapon reads, indices 0 to 3. Empty slots or failed
    /// loads leave the list shorter.
    /// </summary>
    public const int MAX_WEAPON_TAKED = 4;
    /// <summary>
    /// These state objects are static, so all defenders share them. Their classes declare no
    /// members and only tag which coroutine SetState is running.
    /// </summary>
    protected static readonly State_SwitchWeapon SwitchWeaponState = new State_SwitchWeapon();
    protected static readonly State_WeaponReload WeaponReloadState = new State_WeaponReload();

    #region SetupMyself

    private List<PlayerWeapon> m_listWeapons;
    private Gun m_gun;
    private PVPDefenderAnimation m_animSwitcher;
    private Projectile m_projectile = null; 
    /// <summary>
    /// Side of the current sidestep, chosen at random in AttackProcess.
    /// UpdateAttackMovementAnimation plays RunL when it is true and RunR when it is false.
    /// </summary>
    private bool m_bLeftAttackMove = true;

    protected void Awake()
    {
        if (GameApp.Instance != null)
        {
            // Without GameApp.Instance the inherited max HP is kept. The value is assigned before
            // base.Awake runs.
            m_maxHp = CALVEFENConfig.PVPDefenderHP(GameApp.Instance.Profile.MatchRole.level);
        }
        base.Awake();
        LoadWeapon();
        m_animSwitcher = GetComponent<PVPDefenderAnimation>();
        Team = global::Team.Computer;

        // Until a weapon is chosen, hit rays start from the right mount.
        TransAttack = transAttackRight;
    }

    public override void InitAnimController()
    {
        // The AnimController property casts the controller back to PVPAnimationController, so this
        // override must install that type.
        m_animController = new PVPAnimationController(this);
        AnimController.SetAnimationInfo(transform);
    }

    protected void Start()
    {
        name = GameApp.Instance.Profile.MatchRole.name;
        base.Start();

        // m_listWeapons was filled in Awake, so SelectWeapon can run here.
        Debuger.Log("switch weapon!" + m_listWeapons.Count);
        SelectWeapon();
    }

    //攻击检查点
    public bool IsAttackHit()
    {
        // Casts along the pawn's facing from the current mount. It counts as a hit only when the
        // first entry HitTest returns belongs to a root with a PlayerController, so scene geometry
        // in front of the player blocks the shot.
        Ray ray = new Ray(TransAttack.position, transform.forward);//射线
        RaycastHit[] hits = HitTest.Test(ray, StaticLayer.PlayerMask | StaticLayer.SceneMask);
        if (hits != null)
        {
            var player = hits[0].transform.root.GetComponent<PlayerController>();//找到射线打到的第一个名景玩家物体
            if (player)//如果打到的场景玩家不为空
            {
                return true;
            }
        } 
        return false;
    }

    public bool CanHit(Vector3 pos)
    {
        // Same test as IsAttackHit, but from any position and aimed straight at the target's
        // position, ignoring facing. AttackProcess calls it with the pawn's own position to decide
        // whether it has line of sight.
        Ray ray = new Ray(pos, AttackTarget.Position-pos);//射线
        RaycastHit[] hits = HitTest.Test(ray, StaticLayer.PlayerMask | StaticLayer.SceneMask);
        if (hits != null)
        {
            var player = hits[0].transform.root.GetComponent<PlayerController>();//找到射线打到的第一个名景玩家物体
            if (player)//如果打到的场景玩家不为空
            {
                return true;
            }
        }
        return false;
    }
    //角色转换动画
    public PVPAnimationController AnimController
    {
        get
        {
            // Returns null if the base controller is not a PVPAnimationController;
            // InitAnimController installs one.
            return base.AnimController as PVPAnimationController;
        }
    }

    #endregion
    #region ModelProperty

    private void LoadWeapon()
    {
        m_listWeapons = new List<PlayerWeapon>();
        var profile = GameApp.Instance.Profile.pvpDefanderInfo;
        for (int i = 0; i < MAX_WEAPON_TAKED; i++)
        {
            // A slot that is empty or holds something other than a WeaponItem yields null and is
            // skipped.
            var item = profile.GetDefendWeapon(i) as WeaponItem;
            if (item != null)
            {
                // A prefab that fails to load is skipped, so it adds no entry to the list.
                var weapon = LoadWeapon(item.ThirdResName, item);
                if (weapon != null)
                {
                    m_listWeapons.Add(weapon);
                }
            }
        }
    }

    /// <summary>
    /// Instantiates the prefab named by ThirdResName and hides it. It parents the instance at zero
    /// offset under the mount for its kind and copies the item's name, category and property
    /// dictionary onto it. The instance starts inactive; SwitchWeaponProcess shows it through
    /// Active.
    /// </summary>
    private PlayerWeapon LoadWeapon(string resName, WeaponItem item)
    {
        var objRes = (GameObject)Resources.Load(resName);
        if (objRes == null)
        {
            Debuger.LogError("Failed Load prefab" + resName);
            return null;
        }
        Gun weapon = ((GameObject)Instantiate(objRes)).GetComponent<Gun>();
        weapon.Team = Team;
        weapon.gameObject.SetActive(false);
        weapon.transform.parent = weapon.m_isBow ? transAttackLeft : transAttackRight;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
        weapon.WeaponName = item.Name;
        weapon.Category = item.Category;

        weapon.gameObject.layer = this.gameObject.layer;
        if (item != null)
        {
            weapon.ModifyProperties(item.PropertyDic);
        }
        return weapon;
    }

    #endregion
    #region WeaponControl

    private bool CanUse(Gun gun)
    {
        if (gun == null)
        {
            return false;
        }        
        if (!gun.HasBullet)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Scans the list starting with the first gun as the pick. A later gun replaces the pick only
    /// if its m_attackPower is strictly higher and CanUse accepts it, so ties keep the earlier gun.
    /// Example: powers 10, 30, 30, all loaded, selects the second gun. Every gun gets FlashBullets
    /// during the scan.
    /// </summary>
    public void SelectWeapon()
    {
        // With no weapons loaded, nothing is switched and the current state continues.
        if (m_listWeapons.Count == 0)
        {
            return;
        }
        Gun find = m_listWeapons[0] as Gun;
        for (int i = 0; i < m_listWeapons.Count; i++)
        {
            Gun weapon = m_listWeapons[i] as Gun;
            weapon.FlashBullets();
            if (weapon.m_attackPower > find.m_attackPower && CanUse(weapon))
            {
                find = weapon;
            }
        }

        if (find != null)
        {
            SetState(SwitchWeaponState, SwitchWeaponProcess(find));
        }
    }

    /// <summary>
    /// Copies the gun's power and its shoot time into the pawn's attack stats; m_attackSpeed is the
    /// minimum number of seconds between shots in AttackProcess. It then moves the attack origin to
    /// the gun's mount, swaps the animation clip set and re-reads the animation info.
    /// </summary>
    private void SetWeapon(PlayerWeapon weapon)
    {
        m_gun = weapon as Gun;
        m_attackPower = m_gun.m_attackPower;
        m_attackSpeed = m_gun.m_shootTime;
        TransAttack = weapon.transform.parent;

        m_animSwitcher.SwitchAnim(AnimController.Assist.animation, m_gun);
        AnimController.SetAnimationInfo(transform);
    }

    /// <summary>
    /// Each wait yields one frame at a time. It first waits until the old gun's Deactive reports
    /// done and its Unselect clip ends. SetWeapon runs before Active so that Select plays from the
    /// new weapon's clip set. Once Select finishes, the pawn returns to seeking a target.
    /// </summary>
    protected IEnumerable SwitchWeaponProcess(PlayerWeapon weapon)
    {
        if (m_gun)
        {
            while (!m_gun.Deactive())
            {
                yield return null;
            }
            AnimController.Play(AnimController.Unselect);
            while (AnimController.IsPlaying(AnimController.Unselect))
            {
                yield return null;
            }
        }
        if (weapon)
        {
            SetWeapon(weapon);
            while (!weapon.Active())
            {
                yield return null;
            }            
            AnimController.Play(AnimController.Select);
            while (AnimController.IsPlaying(AnimController.Select))
            {
                yield return null;
            }
            SetDefaultState();
        }
        else
        {
            SetWeapon(null);
        }
    }

    /// <summary>
    /// Fires once if the gun allows it. If the magazine is now empty, the reload state is set. If
    /// the gun has no ammo left at all, SelectWeapon runs afterwards, so its state is the one set
    /// last.
    /// </summary>
    protected override void AttackOnce()
    {
        if (m_gun)
        {            
            // The out parameter overwrites any projectile still held from an earlier shot.
            if (m_gun.Fire(out m_projectile))
            {
                AnimController.Play(AnimController.Attack);
                if (m_projectile != null)
                {
                    m_projectile.gameObject.SetActive(false);
                }                
            }
            if (m_gun.LoadedBullets == 0)
            {
                SetState(WeaponReloadState, WeaponReloadProcess());
            }
        }
        if (m_gun == null || !m_gun.HasBullet)
        {
            SelectWeapon();
        }
    }

    /// <summary>
    /// Waits for the attack clip to end, then plays Reload. While Reload plays, the pawn takes
    /// sidesteps of 2 units to one side; whenever a step finishes early, a new one starts with a
    /// freshly picked side. ReloadHelper runs only after the clip ends, and then the pawn returns
    /// to seeking a target.
    /// </summary>
    protected IEnumerable WeaponReloadProcess()
    {
        if (m_gun)
        {            
            while (AnimController.IsPlaying(AnimController.Attack))
            {
                yield return null;
            }
            AnimController.Play(AnimController.Reload);
            while (AnimController.IsPlaying(AnimController.Reload))
            {
                // Random.Range with ints excludes the maximum, so it returns 0 or 1 and each side
                // is equally likely.
                IEnumerator steps = MoveToProcess(
                    transform.position + 
                    (UnityEngine.Random.Range(0, 2) == 0
                    ? -transform.right * 2
                    : transform.right * 2), 
                    1,
                    true,
                    true).GetEnumerator();
                while (steps != null && steps.MoveNext() && AnimController.IsPlaying(AnimController.Reload))
                {
                    yield return null;
                }
            }
            m_gun.ReloadHelper();
            SetDefaultState();
        }
    }

    #endregion

    /// <summary>
    /// Runs on the attack animation event. Equals(null) also catches a destroyed Unity object
    /// behind the interface. If the ray reaches the player, a held projectile is shown and aimed
    /// from TransAttack at the level player's position; without a projectile, AttackTarget takes
    /// m_attackPower directly. OnPostAttack runs whether or not the shot landed.
    /// </summary>
    public override void OnAnimationAttack()
    {
        if (AttackTarget == null  || AttackTarget.Equals(null))
        {
            return;
        }
        if (IsAttackHit())
        {
            if (m_projectile)
            {
                m_projectile.gameObject.SetActive(true);
                var qRot = Quaternion.LookRotation(Level.Instance.Player.transform.position - TransAttack.position);
                m_projectile.Initialize(m_gun, TransAttack.position, qRot);

                // Cleared so nothing launches until AttackOnce fires again. On a miss, the
                // projectile stays held and hidden.
                m_projectile = null;
            }
            else
            {
                AttackTarget.TakeDamage(this, m_attackPower, null, AttackTarget.AttackPoint);
            }
        }
        OnPostAttack();
    }

    #region AIControl

    /// <summary>
    /// Draws the attack ray 100 units ahead in green in the editor.
    /// </summary>
    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        if (TransAttack == null)
        {
            return;
        }
        Ray ray = new Ray(TransAttack.position, transform.forward);//射线
        Debug.DrawRay(ray.origin, ray.direction * 100, Color.green);
    }

    /// <summary>
    /// Plays Idle while the agent has no velocity. Otherwise it passes the speed to
    /// m_movementAnimation and cross-fades the strafe run for the current side.
    /// </summary>
    void UpdateAttackMovementAnimation()
    {
        float speed = m_nav.velocity.magnitude;
        if (speed <= 0)
        {
            AnimController.CrossFade(AnimController.Idle);
        }
        else
        {
            float roundSpeed;
            m_movementAnimation.Dispatch(speed, m_nav.speed, out roundSpeed);
            if (m_bLeftAttackMove)
            {
                AnimController.CrossFade(AnimController.RunL);
            }
            else
            {
                AnimController.CrossFade(AnimController.RunR);
            }
        }
    }


    /// <summary>
    /// Has three phases that restart at TARGET_LBL. First it approaches until in range with line of
    /// sight, then turns toward the target's position while playing RandomWalk, then attacks. It
    /// jumps back if the target moves 1 unit or more during the approach, leaves range while the
    /// pawn turns, or leaves range or sight during the attack. A missing or destroyed target ends
    /// the coroutine through SetDefaultState.
    /// </summary>
    protected override IEnumerable AttackProcess(IAttackTarget attackTarget)
    {
        AttackTarget = attackTarget;
        StopNav();
    TARGET_LBL://去目标点累
        if (AttackTarget == null || AttackTarget.Equals(null))
        {
            SetDefaultState(); yield break;
        }
        Vector3 targetPos = AttackTarget.Position;
        // The approach is skipped when the pawn is already in range and has line of sight.
        if (!(InAttackRange(AttackTarget, 0) && CanHit(this.transform.position)))
        {
            IEnumerator steps = MoveToProcess(AttackTarget.Position, AttackTarget.EntityRadius, true, false).GetEnumerator();
            while (steps.MoveNext())
            {                
                yield return null;
                //移动中 进入攻击范围开始旋转
                if (InAttackRange(AttackTarget, 0.3f * m_attackRadius))
                {
                    RotationToTarget();
                }
                //进入范围内且可以被击中的时候终止移动
                if (InAttackRange(AttackTarget, 0.3f * m_attackRadius) && CanHit(this.transform.position))
                {
                    break;
                }
                // The target has drifted 1 unit or more from targetPos, so the approach starts
                // over toward its new position.
                if (Vector3.Distance(targetPos, AttackTarget.Position) >= 1f)
                {
                    AnimController.CrossFade(AnimController.Idle);
                    goto TARGET_LBL;
                }                
            }
        }
        StopNav();
        //播放随机走路
        AnimController.Play(AnimController.RandomWalk);
        float angle = Angle(targetPos);
        // The callback applies each delta as yaw around the Y axis at the agent's angularSpeed.
        // The loop runs while Tick reports more turning to do.
        SpeedValue speedValue = new SpeedValue(0, angle, m_nav.angularSpeed, (value, delta) =>
        {
            transform.Rotate(0, delta, 0);
            return true;
        });
        while (speedValue.Tick(Time.deltaTime))
        {
            //转身中退出攻击范围
            if (!InAttackRange(AttackTarget, 0f)) {
                AnimController.CrossFade(AnimController.Idle);
                goto TARGET_LBL;
            }
            yield return null;
        }
        AnimController.CrossFade(AnimController.Idle);
        // Sidestep state: l_bmove marks a sidestep in progress, pos is its destination,
        // stoppingDistance is the arrival tolerance and initSpeed is a speed the velocity is
        // clamped to.
        bool l_bmove = false;
        float initSpeed = 0;
        float stoppingDistance = 1.0f;
        Vector3 pos = Vector3.zero;     
        while (true)
        {
            // Checked on every pass before the interval test, so losing range or sight sends the
            // pawn straight back to the approach.
            if (!(InAttackRange(AttackTarget, 0.0f) && CanHit(this.transform.position))) goto TARGET_LBL;

            // Example: with a shoot time of 0.5 s and the last shot at t = 3.0, the next shot can
            // fire once Time.time reaches 3.5.
            if (Time.time - m_lastAttackTime >= m_attackSpeed)
            {
                OnPreAttack();
                AttackOnce();
                m_lastAttackTime = Time.time;

                //播放攻击动画动画过程中什么也不做
                while (AnimController.IsPlaying(AnimController.Attack))
                {
                    RotationToTarget();
                    yield return null;
                }
                //走随机路线期间进行攻击流
                for (int i = 0; i < 10; i++)
                {
                    if (l_bmove)
                    {
                        //运动中目标点可见
                        if (AiPawn.Distance2D(pos, transform.position) > stoppingDistance && !m_nav.isPathStale)
                        {
                            if (initSpeed > 0 && m_nav.velocity != Vector3.zero)
                            {//这里是为了不变成加速跑
                                m_nav.velocity = m_nav.velocity.normalized * initSpeed;
                                initSpeed = 0;
                            }
                            UpdateAttackMovementAnimation();
                            RotationToTarget();
                            AttackOnce();
                            yield return null;
                            // A partial path with zero velocity means the agent cannot get closer,
                            // so the sidestep ends there.
                            if (m_nav.pathStatus == NavMeshPathStatus.PathPartial)
                            {
                                if (m_nav.velocity.magnitude <= 0)
                                {
                                    m_nav.updateRotation = true;
                                    l_bmove = false;
                                    AnimController.CrossFade(AnimController.Idle);
                                    StopNav();
                                    break;
                                }
                            }
                        }
                        //运动中目标点到达
                        else
                        {
                            l_bmove = false;
                            m_nav.updateRotation = true;
                            AnimController.CrossFade(AnimController.Idle);
                            StopNav();
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                //发起攻击移动
                if (UnityEngine.Random.Range(0, 5) == 0 && !l_bmove)
                {
                    l_bmove = true;
                    stoppingDistance = 1.0f;

                    m_bLeftAttackMove = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
                    // The destination is 10 units to the pawn's left or right. stoppingDistance
                    // becomes 1 plus the agent radius; for example, a radius of 0.5 gives 1.5.
                    pos = transform.position + (m_bLeftAttackMove ? 
                        -transform.right: 
                        transform.right) * 10f;

                    // Agent rotation is turned off so that RotationToTarget keeps the pawn facing
                    // the target while it strafes. Each branch that ends the sidestep turns it
                    // back on.
                    m_nav.updateRotation = false;
                    initSpeed = 0;
                    m_nav.velocity = Vector3.zero;
                    stoppingDistance += m_nav.radius;
                    m_nav.destination = pos;
                    // The agent resumes only after the path has been computed.
                    while (m_nav.pathPending)
                    {
                        yield return null;
                    }

                    m_nav.Resume();
                    
                    for (int i = 0; i < 10; i++)
                    {
                        if (AiPawn.Distance2D(pos, transform.position) > stoppingDistance && !m_nav.isPathStale)
                        {
                            
                            if (initSpeed > 0 && m_nav.velocity != Vector3.zero)
                            {//这里是为了不变成加速跑
                                m_nav.velocity = m_nav.velocity.normalized * initSpeed;
                                initSpeed = 0;
                            }
                            UpdateAttackMovementAnimation();
                            RotationToTarget();
                            AttackOnce();
                            yield return null;
                            if (m_nav.pathStatus == NavMeshPathStatus.PathPartial)
                            {
                                if (m_nav.velocity.magnitude <= 0)
                                {
                                    m_nav.updateRotation = true;
                                    l_bmove = false;
                                    AnimController.CrossFade(AnimController.Idle);
                                    StopNav();
                                    break;
                                }
                            }
                        }
                        //运动中目标点到达
                        else
                        {
                            l_bmove = false;
                            m_nav.updateRotation = true;
                            AnimController.CrossFade(AnimController.Idle);
                            StopNav();
                            break;
                        }
                    }
                }
            }
            // Between attack checks the pawn turns toward the target, and each loop pass spans at
            // least two frames.
            yield return null;
            RotationToTarget();
            yield return null;
        }
    }



    /// <summary>
    /// Looks for cover: HitTest.TestSphere runs from the target's position toward the pawn against
    /// scene geometry, and the hit point closest to the pawn is chosen. The pawn walks to 1 unit
    /// past that point, on the side away from the target, at its own height. Example: target at
    /// (0,0,0) and hit at (3,0,4) give (3.6, y, 4.8). A target change cancels the walk, and
    /// AttackProcess follows in every case.
    /// </summary>
    protected virtual IEnumerable AttackMoveProcess(IAttackTarget attackTarget)
    {
        var stone = HitTest.TestSphere(AttackTarget.Position, transform.position - AttackTarget.Position, 100, StaticLayer.SceneMask);
        if (stone.Length > 0)
        {
            //找到离英雄攻击人物最近的体积中心子点
            int nP = 0;
            float fDistance = Vector3.Distance(Position, stone[0].point);
            for (int i = 1; i < stone.Length; i++)
            {
                float l_f = Vector3.Distance(Position, stone[i].point);
                if (fDistance > l_f)
                {
                    fDistance = l_f;
                    nP = i;
                }
            }

            Vector3 nFor = stone[nP].point - AttackTarget.Position;
            nFor.Normalize();
            Vector3 l_vec = stone[nP].point + nFor; l_vec.y = Position.y;
            IEnumerator stepsss = MoveToProcess(l_vec,
                    0,
                    true,
                    true).GetEnumerator();
            while (stepsss!=null&& stepsss.MoveNext())
            {
                yield return null;
                if (TargetChanged)
                {
                    AnimController.CrossFade(AnimController.Idle);
                    StopNav();
                    break;
                }
            }
        }
        SetState(AttackState, AttackProcess(attackTarget));

        yield break;
    }
    /// <summary>
    /// Polls SeekTarget once per frame until it returns a target. A WayPoint starts cruising; any
    /// other target starts AttackProcess.
    /// </summary>
    protected IEnumerable SeekAITargetProcess()
    {
        IAttackTarget target = SeekTarget();
        while (target == null)
        {
            yield return null;
            target = SeekTarget();
        }

        AttackTarget = target;
        if (target is WayPoint)
        {
            SetState(CruiseState, CruiseProcess());
        }
        else
        {
            SetState(AttackState, AttackProcess(target));
        }
    }
    /// <summary>
    /// Switching, reloading and a lost target all come back here to seek a new target.
    /// </summary>
    protected override void SetDefaultState()
    {
        SetState(SeekTargetState, SeekAITargetProcess());
    }

    #endregion

    /// <summary>
    /// Marker state that SelectWeapon pairs with SwitchWeaponProcess.
    /// </summary>
    protected class State_SwitchWeapon : AiPawn.StateBase
    {
        public State_SwitchWeapon()
        {

        }
    }

    /// <summary>
    /// Marker state that AttackOnce pairs with WeaponReloadProcess.
    /// </summary>
    protected class State_WeaponReload : AiPawn.StateBase
    {
        public State_WeaponReload()
        {

        }
    }
}
