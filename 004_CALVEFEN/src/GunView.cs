/*
 * Drives the first-person weapon view. Multi-step procedures (switching weapon, throwing a
 * grenade, reloading or firing while scoped) are C# iterators that Update advances one step per
 * frame through m_actions. One more procedure can wait in m_nextActions until the current one
 * ends. While no grenade is being thrown, Update also applies the current weapon's view settings
 * to the weapon, this camera and the scene camera, and it runs the auto-fire timing from the
 * crosshair raycast. GUIProc sets the crosshair and the scope texture from the gun's aiming state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CALVEFEN;


public class GunView : MonoBehaviour
{
    public AimingSpot m_aimingSpot;
    private PlayerWeapon m_weapon;
    private Gun m_gun;
    private Camera m_sceneCamera;
    private Rect m_sniperTextureRect;

    /// <summary>
    /// This is the procedure being stepped. A null value means none is running, which Operable
    /// requires and which lets SetActions accept a new one.
    /// </summary>
    private IEnumerator<bool> m_actions;    // 所谓的"协程"；临时存放状态的
    /// <summary>
    /// At most one procedure is queued here. A later SetNextActions replaces an earlier one, and
    /// NextActions promotes it once m_actions is null.
    /// </summary>
    private IEnumerator<bool> m_nextActions;// 临时的

    private bool m_throwingGrenade;
    private ClickProp m_currentUseProp;
    /// <summary>
    /// This holds the TickCount in ms from when a target first came under the crosshair. A value of
    /// 0 means no timing is running.
    /// </summary>
    private int m_nAutoFireTime = 0;
    /// <summary>
    /// This holds the TickCount from when the crosshair left a target. A value of 0 means it is not
    /// recorded since the last target hit.
    /// </summary>
    private int m_nReAutoTime = 0;
    private Enemy m_eneTargetAuto = null;

    private bool m_bChangingWeapon;
    public bool InChangingWeapon
    {
        get { return m_bChangingWeapon; }
    }

    private void Awake()
    {

    }

    private void Start()
    {
        m_aimingSpot.Initialize(this);
        // The scene camera is a sibling named SeeCamera. Its starting field of view becomes the
        // shared default for weapon view settings.
        m_sceneCamera = transform.parent.Find("SeeCamera").camera;
        PlayerWeapon.ViewSettings.DefaultSceneFov = m_sceneCamera.fieldOfView;
    }

    public void GUIProc()
    {
        if (Level.Instance.GetFpsMenu() == null)
        {
            Debuger.LogError("GunView FpsMenu not initallize");
            return;
        }
        GameObject gv_goTexture = GameUIAPI.GetWidget("Panel-FPS", "GunViewTexture"); // 枪在屏幕的影像
        if (gv_goTexture == null)
        {
            return;
        }
        UITexture gv_uitexture = gv_goTexture.GetComponent<UITexture>();
        if (gv_uitexture == null)
        {
            return;
        }

        // 交替显示十字准星
        if (m_gun)                   // Use Gun System
        {
            if (m_gun.IsAiming)
            {
                Level.Instance.GetFpsMenu().SightShow = false;
                if (m_gun.m_sniper)
                {
                    gv_goTexture.SetActive(true);
                    // The texture is reassigned only when the rect or the texture differs, so
                    // unchanged frames write nothing.
                    if (gv_uitexture.uvRect != m_sniperTextureRect || gv_uitexture.mainTexture != m_gun.m_sniper)
                    {
                        gv_uitexture.uvRect = m_sniperTextureRect;
                        gv_uitexture.mainTexture = m_gun.m_sniper;
                    }
                }
                if (m_gun.m_aimingShowSpot)
                {
                    Level.Instance.GetFpsMenu().SightShow = true;
                    Level.Instance.GetFpsMenu().SightIcon = m_gun.m_aimingShowSpot.name;
                }
            }
            else
            {
                if (m_gun.State == PlayerWeapon.IdleState || m_gun.State == Gun.FireState)
                {
                    if (m_gun.m_aimingSpot)
                    {
                        // The sight turns red while the aiming spot reports a target and white
                        // otherwise.
                        if (m_aimingSpot.IsAimed())
                        {
                            Level.Instance.GetFpsMenu().SightColor = Color.red;
                        }
                        else
                        {
                            Level.Instance.GetFpsMenu().SightColor = Color.white;
                        }
                        Level.Instance.GetFpsMenu().SightShow = true;
                        Level.Instance.GetFpsMenu().SightIcon = m_gun.m_aimingSpot.name;
                    }
                    else
                    {
                        Level.Instance.GetFpsMenu().SightShow = true;
                        m_aimingSpot.GuiProc();
                    }
                }
                else
                {
                    Level.Instance.GetFpsMenu().SightShow = false;
                }
                if (gv_goTexture.activeSelf == true)
                {
                    gv_goTexture.SetActive(false);
                }
                // The guide helper can hide the sight, overriding the choices made above for this
                // frame.
                if (NewGuideHelper.Instance != null && NewGuideHelper.Instance.m_bHideAim)
                {
                    Level.Instance.ViewModelEx.Context.fpsMenu.SightShow = false;
                }
            }
        }
    }

    #region Module_Update

    private void Update()
    {
        if (m_actions != null)
        {
            // DoActions runs first, so a procedure that ends this frame frees m_actions and the
            // queued one is promoted at once. Its first step then runs on the next frame.
            DoActions();
        }
        if (m_actions == null)
        {
            NextActions();
        }

        // 扔掷雷和扔掷道具
        if (!m_throwingGrenade && m_weapon)
        {
            // This is skipped while throwing so that the grenade's field of view, set in
            // ThrowGrenadeProcess, is not overwritten every frame.
            SetView(m_weapon.View);
        }
        m_aimingSpot.Update();

        // 自瞄
        if (Level.Instance.PAUSE == false
            && Level.Instance.Player.FPSLayer.CurPressedButton != global::PlayerController.FpsLayer.FpsPressedButton.eWeapon
            && Level.Instance.Player.FPSLayer.CurPressedButton != global::PlayerController.FpsLayer.FpsPressedButton.eView)
        {
            RaycastHit[] hits = Level.Instance.Player.FPSLayer.TestHit();
            if (!GameApp.Instance.AutoAim && hits != null && hits.Length > 0)
            {
                Enemy eneTTT = hits[0].transform.root.GetComponent<Enemy>();
                Turret eneTTTurret = hits[0].transform.root.GetComponent<Turret>();
                // A hit counts when the root holds an Enemy, or a Turret not on the player's team.
                // For a turret, eneTTT is null, so no target is remembered.
                if (eneTTT == true || (eneTTTurret == true && !eneTTTurret.InSameTeam(Team.Player)))
                {
                    m_nReAutoTime = 0;
                    if (m_nAutoFireTime == 0)
                    {
                        m_nAutoFireTime = System.Environment.TickCount;
                    }
                    else if (System.Environment.TickCount - m_nAutoFireTime > 150)
                    {
                        // Example: a target is under the crosshair from t=1000 ms. From about
                        // t=1150, every frame sets eFireUp and remembers the enemy.
                        Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireUp;
                        m_eneTargetAuto = eneTTT;
                    }
                }
                else
                {
                    // This branch runs only when the ray hits something that is not a target. No
                    // hit at all leaves both timers untouched.
                    if (m_nReAutoTime == 0)
                    {
                        m_nReAutoTime = System.Environment.TickCount;
                        if (m_eneTargetAuto != null && m_eneTargetAuto.IsDeath())
                        { m_eneTargetAuto = null; }
                        // If timing had started but no live target is remembered (it died, was a
                        // turret, or 150 ms never passed), eFireUp is set at the first miss frame.
                        if (m_nAutoFireTime != 0 && m_eneTargetAuto == null)
                        {
                            Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireUp;
                        }
                    }
                    else if (System.Environment.TickCount - m_nReAutoTime > 300)
                    {
                        if (m_nAutoFireTime != 0 && m_eneTargetAuto != null)
                        {
                            Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireUp;
                            m_eneTargetAuto = null;
                        }
                        m_nAutoFireTime = 0;
                    }
                    else if (System.Environment.TickCount - m_nReAutoTime > 200)
                    {
                        if (m_nAutoFireTime != 0 && m_eneTargetAuto != null)
                        {
                            Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireUp;
                            m_eneTargetAuto = null;
                        }
                    }
                    else
                    {
                        if (m_nAutoFireTime != 0 && m_eneTargetAuto != null)
                        {
                            Level.Instance.Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireDown;
                        }
                    }
                }
            }
        }
    }//end Update

    /// <summary>
    /// Sets the actions.
    /// </summary>
    /// <returns><c>true</c>, if actions was set, <c>false</c> otherwise.</returns>
    /// <param name="actions">Actions.</param>
    private bool SetActions(IEnumerable<bool> actions)
    {
        // Only one procedure runs at a time, and false tells the caller it was refused.
        if (m_actions != null)
        {
            return false;
        }
        if (actions != null)
        {
            m_actions = actions.GetEnumerator();
            // The first step runs immediately, so the work before the first yield happens inside
            // the caller's call.
            DoActions();        // 真正的过程处理
        }
        return true;
    }

    private void SetNextActions(IEnumerable<bool> actions)
    {
        if (actions != null)
        {
            m_nextActions = actions.GetEnumerator();
        }
    }

    private void DoActions()
    {
        if (m_actions == null)
        {
            return;
        }
        IEnumerator<bool> currentActions = m_actions;
        // m_actions is cleared only when it still holds the enumerator that just finished, so a
        // procedure stored during that step is kept.
        if (!currentActions.MoveNext() && currentActions == m_actions)
        {
            m_actions = null;
        }
    }

    // 调用下一状态的判断
    private void NextActions()
    {
        if (m_nextActions != null)
        {
            m_actions = m_nextActions;
            m_nextActions = null;
        }
    }

    #endregion

    public bool Operable
    {
        get { return m_actions == null && m_weapon && m_weapon.State == PlayerWeapon.IdleState; }
    }

    public bool SwitchWeapon(PlayerWeapon weapon, System.Action<PlayerWeapon> onAttachNew)
    {
        if (m_bChangingWeapon == true)
        {
            return false;
        }
        // The flag is set before SetActions and cleared either on refusal here or at the end of
        // SwitchWeaponProcess, so a second switch is refused while one is in progress.
        m_bChangingWeapon = true;
        if (!SetActions(SwitchWeaponProcess(weapon, onAttachNew)))
        {
            m_bChangingWeapon = false;
            return false;
        }
        return true;
    }

    // 扔雷
    public bool ThrowGrenade(Grenade grenade)
    {
        // The grenade is recorded at once even when the throw is only queued, so InUseProp reports
        // it before the throw starts. Both paths return true.
        m_currentUseProp = grenade;
        if (Operable)
        {
            SetActions(ThrowGrenadeProcess(grenade));
        }
        else
        {
            SetNextActions(ThrowGrenadeProcess(grenade));       // 如果operable = false, 将扔掷动作保存到m_nextActions
        }
        return true;
    }

    public bool InUseProp(Grenade grenade)
    {
        return m_currentUseProp == grenade;
    }

    #region Processing

    // 用IEnumerable 表达动作进程
    private IEnumerable<bool> ThrowGrenadeProcess(Grenade grenade)
    {
        // 1、停止瞄准状态，停止当前武器的动作
        if (m_weapon)
        {
            // 1-1、退出瞄准状态
            if (m_gun && m_gun.IsAiming)
            {
                if (!m_gun.SwitchAiming())
                {
                    throw new System.InvalidOperationException();
                }
                // This camera is re-enabled because SwitchAiming disables it while a sniper gun is
                // scoped.
                camera.enabled = true;
                while (m_gun.State == Gun.SwitchAimingState)
                {
                    yield return true;  // 把yield语句块理解为一个返回的状态机
                }
            }

            // 2-1、确保gun完成当前动作(比如播放切换弹夹动作，播放发射动作，自动退出瞄准状态)
            while (m_gun && m_gun.State != PlayerWeapon.IdleState)
            {
                yield return true;
            }
            // 2-2、停止当前武器动作
            if (!m_weapon.Deactive())
            {
                throw new System.InvalidOperationException();
            }
            // 2-3、、等待当前动作处理完，即停止当前武器动作
            while (m_weapon.State == PlayerWeapon.DeactiveState)
            {
                yield return true;
            }
        }

        // 执行扔掷操作
        m_throwingGrenade = true;
        // m_throwingGrenade was set just above, so Update stops calling SetView and this field of
        // view holds for the throw.
        camera.fieldOfView = grenade.m_view.m_fov;  
        grenade.Throw();      // 扔雷    

        while (grenade.State == Grenade.ThrowState)
        {
            yield return true;
        }
        // 执行完毕
        m_throwingGrenade = false;

        // 播放武器默认动作
        if (m_weapon)
        {
            // The wait below keeps m_currentUseProp set, and InUseProp true, until the weapon
            // leaves ActiveState.
            m_weapon.Active();              // 准备状态
            // 播放武器默认动作
            while (m_weapon.State == PlayerWeapon.ActiveState)
            {
                yield return true;
            }
        }
        // 执行完毕
        m_currentUseProp = null;
    }

    // 逐步骤实现切换武器动作
    private IEnumerable<bool> SwitchWeaponProcess(PlayerWeapon weapon, System.Action<PlayerWeapon> onAttachNew)
    {
        // 1、停止瞄准状态，停止当前武器的动作
        if (m_weapon)
        {
            // 1-1、退出瞄准状态
            if (m_gun && m_gun.IsAiming)
            {
                if (!m_gun.SwitchAiming())
                {
                    throw new System.InvalidOperationException();
                }
                camera.enabled = true;
                while (m_gun.State == Gun.SwitchAimingState)
                {
                    yield return true;  // 把yield语句块理解为一个返回的状态机
                }
            }
            // 1-2、停止当前武器动作
            if (!m_weapon.Deactive())
            {
                throw new System.InvalidOperationException();
            }
            // 1-3、、等待当前动作处理完，即停止当前武器动作
            while (m_weapon.State == PlayerWeapon.DeactiveState)
            {
                yield return true;
            }
        }

        // 2、载入新武器
        if (weapon)
        {
            // AttachWeapon replaces m_weapon, so the wait below tracks the new weapon's
            // activation.
            AttachWeapon(weapon, onAttachNew);
            while (m_weapon.State == PlayerWeapon.ActiveState)
            {
                yield return true;
            }
        }
        else
        {
            // A null weapon just unequips, leaving m_weapon and m_gun null after the old weapon is
            // deactivated.
            SetWeapon(null);
        }
        m_bChangingWeapon = false;
    }

    private void AttachWeapon(PlayerWeapon weapon, System.Action<PlayerWeapon> onAttachNew)
    {
        SetWeapon(weapon);
        if (!m_weapon.Active())
        {
            throw new System.InvalidOperationException();
        }
        if (m_gun && m_gun.m_sniper)
        {
            // The scope rect is computed at attach time from the screen size at that moment.
            m_sniperTextureRect = CalculateSniperTextureRect();
        }
        if (onAttachNew != null)
        {
            onAttachNew(m_weapon);
        }
    }


    #endregion

    #region Query

    private void SetWeapon(PlayerWeapon weapon)
    {
        m_weapon = weapon;
        // The as cast yields null for weapons that are not guns, so m_gun doubles as the is-a-gun
        // test used throughout.
        m_gun = weapon as Gun;
    }

    public PlayerWeapon CurrentWeapon
    {
        get { return m_weapon; }
    }

    public Gun CurrentGun
    {
        get { return m_gun; }
    }

    private Rect CalculateSniperTextureRect()
    {
        Vector2 sniperSize = new Vector2(Screen.width, Screen.height);
        float width;
        float height;
        // Example: at 1920x1080, height is 1 and width is about 1.778, giving a rect of x -0.389,
        // y 0. The uv range widens horizontally and stays centred. A square screen takes the else
        // branch and gets 0,0,1,1.
        if (Screen.width > Screen.height)
        {
            height = 1.0f;
            width = sniperSize.x / sniperSize.y * height;
        }
        else
        {
            width = 1.0f;
            height = sniperSize.y / sniperSize.x * width;
        }
        return new Rect((width - 1.0f) / -2.0f, (height - 1.0f) / -2.0f, width, height);
    }

    private void SetView(PlayerWeapon.ViewSettings view)
    {
        // Each value is written only when it differs, since this runs every frame.
        if (m_weapon.transform.localPosition != view.m_position)
        {
            m_weapon.transform.localPosition = view.m_position;
        }
        if (m_weapon.transform.localEulerAngles != view.m_rotation)
        {
            m_weapon.transform.localEulerAngles = view.m_rotation;
        }
        if (camera.fieldOfView != view.m_fov)
        {
            camera.fieldOfView = view.m_fov;
        }
        if (m_sceneCamera.fieldOfView != view.SceneFov)
        {
            m_sceneCamera.fieldOfView = view.SceneFov;
        }
    }

    public Vector2 ShootPoint
    {
        // Integer division, so odd sizes round down; for example, a width of 1921 gives x 960.
        get { return new Vector2(Screen.width / 2, Screen.height / 2); }
    }
    #endregion

    #region Command

    //
    //	FireButtonPressed or FireButtonUpped 决定是否连射
    //

    private List<RaycastHit> m_listWeaponHits = new List<RaycastHit>();
    public bool Fire(bool fireButtonUpped, out Projectile projectile, bool NotCostBullet = true)
    {
        if (!m_gun)
        {
            throw new System.InvalidOperationException("No gun used");
        }

        projectile = null;

        if (!Operable)
        {
            return false;
        }
        // Without m_fusillade, the gun fires only on a call with fireButtonUpped true; a
        // held-button call returns false.
        if (!m_gun.m_fusillade && !fireButtonUpped)
        {
            return false;
        }
        // NotCostBullet defaults to true, which routes to ActionFire. Only an explicit false goes
        // through Gun.Fire.
        if (!NotCostBullet)
        {
            if (!m_gun.Fire(out projectile))
            {
                return false;
            }
        }
        else
        {
            if (!m_gun.ActionFire(out projectile))
            {
                return false;
            }
        }

        if (m_gun.m_sniper)
        {
            if (m_gun.IsAiming)
            {
                // Operable was checked above, so m_actions is empty and this SetActions is
                // accepted.
                SetActions(SniperFireProcess());
            }
        }
        else
        {
            m_aimingSpot.FireProcess();
        }
        return true;
    }

    private IEnumerable<bool> SniperFireProcess()
    {
        camera.enabled = true;
        // Aim is dropped with the camera on while the gun fires. Scoping resumes only if bullets
        // remain once FireState ends.
        m_gun.IsAiming = false;
        while (m_gun.State == Gun.FireState)
        {
            yield return true;
        }
        if (m_gun.LoadedBullets > 0)
        {
            camera.enabled = false;
            m_gun.IsAiming = true;
        }
    }

    public bool Reload()
    {
        if (!m_gun)
        {
            throw new System.InvalidOperationException("No gun used");
        }
        if (!Operable || !m_gun.CanReload)
        {
            return false;
        }
        // The aiming spot is told before the aim check, so it also hears of reloads that run
        // inside ReloadProcess.
        m_aimingSpot.ReloadProcess();
        if (m_gun.IsAiming)
        {
            // Here true only means the procedure started. A later failed Gun.Reload throws from
            // DoActions rather than returning false.
            SetActions(ReloadProcess());
            return true;
        }
        return m_gun.Reload();
    }

    private IEnumerable<bool> ReloadProcess()
    {
        if (!m_gun.SwitchAiming())
        {
            throw new System.InvalidOperationException();
        }
        camera.enabled = true;
        while (m_gun.State == Gun.SwitchAimingState)
        {
            yield return true;
        }
        if (!m_gun.Reload())
        {
            throw new System.InvalidOperationException();
        }
        while (m_gun.State == Gun.ReloadState)
        {
            yield return true;
        }
    }

    public void SwitchAiming()
    {
        if (!m_gun)
        {
            throw new System.InvalidOperationException("No gun used");
        }
        if (m_gun.SwitchAiming())
        {
            if (m_gun.m_sniper)
            {
                // A sniper gun turns this camera off while scoped, leaving the scope texture drawn
                // by GUIProc.
                camera.enabled = !m_gun.IsAiming;
            }
        }
    }

    public void AimEnemyProcess(bool bAimed)
    {
        m_aimingSpot.AimEnemyProcess(bAimed);
    }

    #endregion

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="GunView"/> is pause.
    /// 游戏暂停调用
    /// </summary>
    /// <value><c>true</c> if pause; otherwise, <c>false</c>.</value>
    public bool Pause
    {
        set
        {
            // Disabling the component stops Unity calling Update, which freezes procedures,
            // SetView and auto-fire. GUIProc is unaffected.
            enabled = !value;
            if (CurrentWeapon)
            {
                CurrentWeapon.PauseAnimation = value;
            }
        }
    }

}
