/*
 * Holds the abstract base for a level scene object that owns the level's player, in-game UI, pause
 * state, actor registries and star evaluation, plus a small helper component for background music
 * and menu actions. Awake calls Initialize, which records the static instance and creates the UI
 * and then the player. Start, when there is no Loader, calls OnFinishLoading, which leads to
 * OnPreGame and, after any dialogue, to OnFinishDialogue, which unpauses the level. Each frame
 * Update adds to the used time only while unpaused, asks the subclass for a result and ends the
 * game once it leaves Pending. Actors passed to RegisterActor have their stats scaled, targets are
 * kept sorted by priority, and all of them are paused together. Star conditions are checked
 * against the player's score, stored in a dictionary and converted to bit flags.
 */
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using System;

/// <summary>
/// Subclasses supply the result rule, the game time, the extra score kinds and the enemy behavior
/// policy; s_instance makes one Level reachable through Instance.
/// </summary>
public abstract class Level : MonoBehaviour
{
    #region Flags

    /// <summary>
    /// Bit values let several extra score kinds be combined; for example Time | TopCombo is 0x05.
    /// </summary>
    [Flags]
    public enum AdditionalScore
    {
        None = 0x00,
        Time = 0x01,
        TargetHp = 0x02,
        TopCombo = 0x04,
    }

    /// <summary>
    /// Update keeps evaluating only while the result is Pending; once Win or Lose is set, time
    /// stops counting and evaluation stops.
    /// </summary>
    public enum GameResult
    {
        Pending,
        Win,
        Lose
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Maps a 1-based condition type to a single bit: type 1 gives 1, type 3 gives 4 (1 &lt;&lt;
    /// 2), and Cond_Base_Max (31) gives 1 &lt;&lt; 30. A type of 0 shifts by -1, which C# masks to
    /// 31, giving int.MinValue.
    /// </summary>
    public static int ConditionTypeToFlag(ConditionType type)
    {
        int result;
        result = 1 << ((int)type - 1);
        return result;
    }
    public static ConditionType FlagToConditionType(int flag)
    {
        int conditionType;
        // flag & (flag - 1) clears the lowest set bit, and the XOR below keeps only that bit. For
        // example, 6 (0b110) becomes 4, and 4 ^ 6 gives 2. The bit is then turned into its 1-based
        // position, the inverse of ConditionTypeToFlag.
        conditionType = flag & (flag - 1);
        conditionType = conditionType ^ flag;
        uint bit = (uint)conditionType;
        conditionType = 0;
        // Example: the bit 4 survives three shifts, so the result is type 3; a flag of 0 leaves
        // the count at 0, which is not a named ConditionType.
        while (bit != 0)
        {
            conditionType++;
            bit >>= 1;
        }
        return (ConditionType)conditionType;
    }

    /// <summary>
    /// True when stars holds the bit for type; for example, stars 0b101 with type 3 tests bit 4 and
    /// gives true.
    /// </summary>
    public static bool TestConditionType(int type, int stars)
    {
        return ((stars & Level.ConditionTypeToFlag((Level.ConditionType)type)) != 0);
    }

    /// <summary>
    /// Builds the localized text for a star condition. Type 1 formats the parameter as minutes and
    /// seconds. Type 0x1f (Cond_Base_Max) picks a fixed description by level mode. Any other type
    /// formats the parameter into the condition's description. The result is an empty string when
    /// CondData has no entry for the type or the mode is not listed.
    /// </summary>
    public static string GetFormatStarDescStr(int type, int param, LevelMode mode) 
    {
        string str1 = string.Empty;
        CondData data1 = GameApp.Instance.CondData;
        Localization localization1 = GameApp.Instance.LocalizationEx;
        if (type == 1)
        {
            int num4 = data1.FindCondIndexByType(type);
            if (num4 != -1)
            {
                // param 125 is passed as 2 and 5, i.e. two minutes and five seconds, to the
                // localized pattern.
                return string.Format(localization1[data1.Conds[num4].Desc], param / 60, param % 60);
            }
        }
        else if (type == 0x1f)
        {
            switch (mode) 
            {
                case LevelMode.Tutorial:
                    return localization1["Level.Tutorial.Desc"];
                case LevelMode.Defense:
                    return localization1["Level.Defense.Desc"];
                case LevelMode.DefenseTimeLimited:
                    return localization1["Level.DefenseTimeLimited.Desc"];
                case LevelMode.Protection:
                    return localization1["Level.Protection.Desc"];
                case LevelMode.Carnage:
                    return localization1["Level.Carnage.Desc"];
                case LevelMode.KillSpecial:
                    return localization1["Level.KillSpecial.Desc"];
                case LevelMode.Arcade:
                    return localization1["Level.Arcade.Desc"];
                case LevelMode.ZombieRun:
                    return localization1["Level.ZombieRun.Desc"];
                case LevelMode.KillSpecialEx:
                    return localization1["Level.KillSpecialEx.Desc"];
                case LevelMode.Boss:
                    return localization1["Level.Boss.Desc"];
            }
        }
        else 
        {
            // FindCondIndexByType returns -1 when the type has no entry, and that case falls
            // through to the empty string.
            int num = data1.FindCondIndexByType(type);
            if (num != -1)
            {
                return string.Format(localization1[data1.Conds[num].Desc], param);
            }
        }
        return str1;
    }
    #endregion

    #region Public Enums / Classes

    /// <summary>
    /// Values start at 1 so ConditionTypeToFlag maps each one to its own bit. They are the type
    /// numbers found in the level config's Conds list, and 31 is the key EvaluateGameStar stores
    /// for a win.
    /// </summary>
    public enum ConditionType
    {
        Cond_Time_Limit = 1,                        //规定时间内存活
        Cond_Protect_Life = 2,                      //保护物存活率
        Cond_Hit_Head = 3,                          //智能爆头
        Cond_Use_LandMine_Time = 4,                 //地雷滥炸
        Cond_Hit_Continue = 5,                      //持续爆头
        Cond_Kill_By_AirStrike = 6,                 //烈空斬
        Cond_Kill_By_MachineGun = 7,                //鸟矢崩
        Cond_Kill_By_LaserSlicer = 8,               //铃音波
        Cond_Destroy_Fence = 9,                     //摧毁围栏
        Cond_Kill_By_FingerGun = 10,                //mark弹
        Cond_Use_Item = 11,                         //尽可能少用道具
        Cond_Use_Buffer = 12,                       //尽可能少用加成道具
        Cond_Left_Life = 13,                        //尽可能少受伤
        Cond_Base_Max = 31,                         //完成关卡基本条件
    }

    /// <summary>
    /// One stage of a time-based schedule: once UsedTime reaches TimeSpan, the
    /// PropsAttackPowerFactor and EnemyHpFactor getters use this entry until a later entry's
    /// TimeSpan is reached.
    /// </summary>
    [Serializable]
    public class PropertyFactor
    {
        public int TimeSpan;
        public float enemyHpFactor = 1f;
        public float enemyAttackPowerFactor = 1f;
        public float propsAttackPowerFactor = 1f;
    }

    /// <summary>
    /// Fixed multipliers used by the base getters: for props attack and enemy HP only when
    /// m_listPropertyFactor is empty, and for enemy attack, enemy score and target HP every time.
    /// Each defaults to 1, which leaves stats unchanged.
    /// </summary>
    public float m_enemyHpFactor = 1f;
    public float m_enemyAttackPowerFactor = 1f;
    public float m_enemyScoreFactor = 1f;
    public float m_propsAttackPowerFactor = 1f;
    public float m_TargetHpFactor = 1f;

    /// <summary>
    /// FindLast picks the last entry whose TimeSpan has been reached, so with entries in rising
    /// TimeSpan order the most recent stage applies.
    /// </summary>
    public List<PropertyFactor> m_listPropertyFactor = new List<PropertyFactor>();

    /// <summary>
    /// Example: entries at 0 and 60 seconds select the 60-second entry at UsedTime 75 and the
    /// 0-second entry at UsedTime 30. The setter writes only the fixed field, which this getter
    /// ignores while the schedule has entries.
    /// </summary>
    public virtual float PropsAttackPowerFactor
    {
        get
        {
            float ret = 1f;
            if (m_listPropertyFactor.Count > 0)
            {
                PropertyFactor factor = m_listPropertyFactor.FindLast(p => UsedTime >= p.TimeSpan);
                ret = factor.propsAttackPowerFactor;
            }            
            else
            {
                ret = m_propsAttackPowerFactor;
            }

            return ret;
        }

        set
        {
            m_propsAttackPowerFactor = value;
        }
    }

    /// <summary>
    /// Uses the same schedule lookup as PropsAttackPowerFactor but reads enemyHpFactor.
    /// RegisterActor applies it once per enemy, so a later stage affects only enemies registered
    /// after it is reached.
    /// </summary>
    public virtual float EnemyHpFactor
    {
        get
        {
            float ret = 1f;
            if (m_listPropertyFactor.Count > 0)
            {                
                PropertyFactor factor = m_listPropertyFactor.FindLast(p => UsedTime >= p.TimeSpan);
                ret = factor.enemyHpFactor;
            }
            else
            {
                ret = m_enemyHpFactor;
            }
            return ret;
        }

        set
        {
            m_enemyHpFactor = value;
        }
    }

    public virtual float EnemyScoreFactor
    {
        get
        {
            return m_enemyScoreFactor;
        }

        set
        {
            m_enemyScoreFactor = value;
        }
    }

    public virtual float EnemyAttackPowerFactor
    {
        get
        { 

            return m_enemyAttackPowerFactor; 
        }

        set
        {
            m_enemyAttackPowerFactor = value;
        }
    }

    /// <summary>
    /// RegisterActor multiplies each Target's m_maxHp by this value when the target registers.
    /// </summary>
    public virtual float TargetHpFactor
    {
        get { return m_TargetHpFactor; }
        set { m_TargetHpFactor = value; }
    }


    /// <summary>
    /// Registries filled by RegisterActor and emptied by UnregisterActor; m_targets is kept in
    /// descending Priority order.
    /// </summary>
    List<StayStation> m_stayStations = new List<StayStation>();
    List<Spawner> m_spawners = new List<Spawner>();
    List<IEnemyTarget> m_targets = new List<IEnemyTarget>();
    List<IProtectTarget> m_protectTargets = new List<IProtectTarget>();
    List<Actor> m_actors = new List<Actor>();
    List<IPause> m_pausableObjects = new List<IPause>();
    /// <summary>
    /// Groups counted enemies by their CounterKey, so the register and unregister calls can report
    /// when a group gains its first member or becomes empty.
    /// </summary>
    Dictionary<object, LinkedList<ICountedEnemy>> m_enemyCounters = new Dictionary<object, LinkedList<ICountedEnemy>>();
    EffectManager m_effectManager = new EffectManager();

    /// <summary>
    /// Starts as true, so time and every registered pausable stay frozen until OnFinishDialogue
    /// calls Pause(false).
    /// </summary>
    bool m_pause = true;

    public CALVEFEN.LevelMode m_mode;
    public Transform m_bornPoint;

    /// <summary>
    /// Invoked by the CurrentCamera setter with the old and new camera.
    /// </summary>
    public delegate void CameraChange(Camera last, Camera now);

    #endregion

    #region Private Variables

    /// <summary>
    /// Set by Initialize. Instance returns it, and when it is null Instance tries to create or find
    /// a Level first.
    /// </summary>
    private static Level s_instance = null;

    private ViewModelInGame m_viewModel;
    private PlayerController m_player;
    private GameResult m_result = GameResult.Pending;
    private Camera m_currentCamera;
    /// <summary>
    /// Seconds of unpaused play while the result is Pending; UsedTime exposes it and the factor
    /// schedule reads it.
    /// </summary>
    protected float m_usedTimer;
    /// <summary>
    /// Accumulated in RegisterActor from each IEnemyTarget's MaxHp.
    /// </summary>
    private int m_totalTargetsHp;
    /// <summary>
    /// Star results keyed by condition type, with 31 for the base win; the shown code only ever
    /// stores true.
    /// </summary>
    Dictionary<int, bool>m_threeStar = new Dictionary<int, bool>();

    protected List<WayPoint> m_lstWayPoint = new List<WayPoint>();
    private List<Fence> m_lstFence = new List<Fence>();

    /// <summary>
    /// m_fTime and m_Ragdolls are parallel lists: entry i of m_fTime is the remaining lifetime of
    /// entry i of m_Ragdolls, so both must always be added to and removed from together.
    /// </summary>
    private List<float> m_fTime = new List<float>();
    private List<GameObject> m_Ragdolls = new List<GameObject>();


    /// <summary>
    /// Multicast callback, reached from each tracked spawner's m_onSpawn through OnSpawnEntry.
    /// </summary>
    private Action<Actor> m_spawnHandler;
    #endregion

    #region Basic messages
    protected Level()
    {
    }
    /// <summary>
    /// Initialize runs here so the player and UI exist before any Start. Instance may already have
    /// called it; the s_instance check makes the repeated call do nothing.
    /// </summary>
    void Awake()
    {
        Initialize();
    }
    /// <summary>
    /// fTime is the number of seconds before Update destroys objRagdoll.
    /// </summary>
    public void AddRagdoll(float fTime, GameObject objRagdoll)
    {
        m_fTime.Add(fTime);
        m_Ragdolls.Add(objRagdoll);
    }
    public virtual void Initialize()
    {
        if (s_instance == this)
        {
            return;
        }
        s_instance = this;

        // Outside Normal mode, or with no profile or config, m_mode keeps the value set on the
        // component.
        if (null != GameApp.Instance && GameApp.Instance.Profile != null && GameApp.Instance.Profile.CurrentLevelConfig != null && GameApp.Instance.Profile.gameMode == PlayerProfile.GameMode.Normal)
        {
            m_mode = GameApp.Instance.Profile.CurrentLevelConfig.Mode;
        }
        m_viewModel = CreateUI();
        // CreatePlayer throws when m_bornPoint is unset, so the born point must be assigned before
        // Awake.
        m_player = CreatePlayer();
    }
    /// <summary>
    /// Without a Loader the loading-finished chain starts here; when a Loader exists, this method
    /// does not call OnFinishLoading.
    /// </summary>
    void Start()
    {
        if (GameApp.Instance.Loader == null)
        {
            OnFinishLoading();
        }

        // Rebuilds the list from every object tagged waypoint that carries a WayPoint component.
        m_lstWayPoint.Clear();

        GameObject[] objWaypoints = GameObject.FindGameObjectsWithTag("waypoint");
        foreach (GameObject objWay in objWaypoints)
        {
            WayPoint cWayPoint = objWay.GetComponent<WayPoint>();
            if (cWayPoint != null)
            {
                m_lstWayPoint.Add(cWayPoint);
            }
        }

        // Boss, Round and Tutorial levels hide the stay station; every other level shows it.
        if (this is Level_Boss || this is Level_Round || this is Level_Tutorial)
        {
            if (Player != null)
            {
                Player.HideStayStation = true;
            }
            else
            {
                Player.HideStayStation = false;
            }
        }
        else
        {
            Player.HideStayStation = false;
        }
    }

    /// <summary>
    /// During the new-player guide or outside Normal mode the loaded scene name is used. Otherwise
    /// the configured level name is used, or null when there is no config.
    /// </summary>
    public virtual string GetLevelName()
    {
        if (GameApp.Instance.Profile.NewGuide || GameApp.Instance.Profile.gameMode != CALVEFEN.PlayerProfile.GameMode.Normal)
        {
            return Application.loadedLevelName;
        }

        if (GameApp.Instance.Profile != null && GameApp.Instance.Profile.CurrentLevelConfig != null)
            return GameApp.Instance.Profile.CurrentLevelConfig.Name;

        return null;
    }

    /// <summary>
    /// A null name logs an error and quits before LdManager is initialized.
    /// </summary>
    public virtual void OnFinishLoading()
    {
        string strLevelName = GetLevelName();
        if (strLevelName == null)
        {
            Debuger.LogError("level name is Null");
            Application.Quit();
            return;
        }




        // LdManager is set up for this level before OnPreGame; Update and the actor registration
        // methods call into LdManager.Instance afterwards.
        LdManager.Instance.Initialize(strLevelName);

        // The turret menu stays hidden until OnFinishDialogue shows it.
        Instance.ViewModelEx.Context.fpsMenu.ShowTurretsMenu(false);


        OnPreGame(strLevelName);
    }

    /// <summary>
    /// When the DialogueData for the level has content, a Dialogue prefab is created and given the
    /// data. Otherwise play begins at once through OnFinishDialogue.
    /// </summary>
    public virtual void OnPreGame(string strLevelName)
    {
        Debuger.Log(string.Format("OnPreGame... "));

        DialogueData data = new DialogueData(strLevelName, GameApp.Instance.LocalizationEx);
        if (data != null && data.Content != null)
        {
            GameObject objDialogue = Instantiate(Resources.Load("Dialogue")) as GameObject;
            // The new Dialogue component is stored on LdManager before it is initialized with the
            // data.
            LdManager.Instance.Dialogue = objDialogue.GetComponent<Dialogue>();

            LdManager.Instance.Dialogue.Initialize(data);
        }
        else
        {
            OnFinishDialogue();
        }
    }

    /// <summary>
    /// Unpausing here starts the used-time clock in Update and releases every registered IPause
    /// object. The joystick is enabled according to whether the player's position type is
    /// POSITION_FREE.
    /// </summary>
    public virtual void OnFinishDialogue()
    {
        Instance.ViewModelEx.Context.fpsMenu.ShowPropsMenu(false);
        Pause(false);

        Instance.ViewModelEx.Context.fpsMenu.ShowTurretsMenu(true);

        m_viewModel.ShowUI();
        m_viewModel.Context.ModeTutorialUI.ShowTip(m_mode);
        if (m_player != null)
        {
            m_player.UpdateJoyStick(m_player.PlayerPositionType == PlayerController.PLAYER_POSITION.POSITION_FREE, true);
        }
    }

    public virtual void OnFinishLd()
    {

    }

    /// <summary>
    /// Loads the Player prefab, places it at the born point with the born point's rotation, and
    /// switches it to POSITION_FREE. Its joystick stays off until OnFinishDialogue turns it on.
    /// </summary>
    PlayerController CreatePlayer()
    {
        // Unity's bool conversion treats an unassigned or destroyed Transform as false, so this
        // throws before any prefab is created.
        if (!m_bornPoint)
        {
            throw new InvalidOperationException("No default stay station or born point set");
        }

        GameObject objPlayer = Instantiate(Resources.Load("Player")) as GameObject;
        PlayerController player = objPlayer.GetComponent<PlayerController>();

        if (m_bornPoint != null)
        {
            player.transform.position = m_bornPoint.position;
            player.transform.localEulerAngles = m_bornPoint.localEulerAngles;
            player.ChangeOpMode(PlayerController.PLAYER_POSITION.POSITION_FREE);
        }

        player.UpdateJoyStick(false, false);

        return player;
    }

    /// <summary>
    /// Returns the T component of each object with the tag, skipping objects that lack one; the
    /// list is empty when nothing matches.
    /// </summary>
    static List<T> GetObjects<T>(string tag) where T : Component
    {
        List<T> ret = new List<T>();
        GameObject[] objects = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in objects)
        {
            T t = obj.GetComponent<T>();
            if (t)
            {
                ret.Add(t);
            }
        }

        return ret;
    }

    /// <summary>
    /// Draws the player's screen layers, paused or not, as Update runs them.
    /// </summary>
    void OnGUI()
    {
        if (m_player)
        {
            m_player.OnGui();
        }
    }

    /// <summary>
    /// Result evaluation runs only while Pending. After a result is set, time stops counting, but
    /// the player's OnUpdate and the ragdoll cleanup keep running every frame.
    /// </summary>
    public virtual void Update()
    {
        if (m_result == GameResult.Pending)
        {
            if (!m_pause)
            {
                m_usedTimer += Time.deltaTime;

                LdManager.Instance.OnElapseTime(m_usedTimer);
            }

            // The subclass result is read first, then ImediateWin forces Win, then zero player HP
            // forces Lose, so Lose takes precedence when both apply.
            m_result = EvaluateGameResult();
            if (ImediateWin)
            {
                m_result = GameResult.Win;
            }
            if (Player.Hp == 0)
            {
                Result = GameResult.Lose;
            }

            // OnGameEnd runs once, in the frame the result leaves Pending, because later frames
            // skip this block.
            if (m_result != GameResult.Pending)
            {
                m_player.OnGameEnd();
            }
        }

        m_player.OnUpdate();

        // i is not advanced after a removal because RemoveAt shifts the next entry into slot i.
        // Example: timers [0.01, 2] with deltaTime 0.02 destroy the first object, and the second
        // then moves to index 0, drops to 1.98 and is kept in the same pass.
        for (int i = 0; i < m_fTime.Count;)
        {
            m_fTime[i] -= Time.deltaTime;
            if (m_fTime[i] <= 0f)
            {
                Destroy(m_Ragdolls[i]);
                m_fTime.RemoveAt(i);
                m_Ragdolls.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// Instantiates the ViewModelInGame prefab from Resources and returns its component.
    /// </summary>
    ViewModelInGame CreateUI()
    {
        GameObject objUI = Instantiate(Resources.Load("ViewModelInGame")) as GameObject;
        ViewModelInGame result = objUI.GetComponent<ViewModelInGame>();

        return result;
    }

    #endregion

    #region Public Methods

    #region 评定星级

    /// <summary>
    /// Recomputes the stars from scratch: earlier results are cleared, key 31 is marked on a win,
    /// and each configured condition is checked against the value at the same index in Cond_Values.
    /// </summary>
    public void EvaluateGameStar(bool bWin, bool gameEnd)
    {
        m_threeStar.Clear();
        if (bWin)
        {
            m_threeStar.Add(31, true);
        }
        LevelList.Level mlevel = GameApp.Instance.Profile.CurrentLevelConfig;
        for (int i = 0; i < mlevel.Conds.Count; ++i)
        {
           CheckCondition(mlevel.Conds[i], mlevel.Cond_Values[i], gameEnd);
        }
    }

    /// <summary>
    /// When the player is at full HP, advances the FullBlood achievement and sends 1 for each
    /// returned group whose current value is below 1.
    /// </summary>
    public void CheckPlayerFullHP()
    {
        //满血条件检查成就
        if (m_player.Hp == m_player.MaxHp)
        {
            CALVEFEN.CheckConditon temp = new CheckConditon("FullBlood");
            List<int> list = GameApp.Instance.AchievementData.Advance(temp);
            foreach (int GourpIndex in list)
            {
                CALVEFEN.PlayerProfile.AchievementInfo info = GameApp.Instance.Profile.GetAchievementInfoByGourpIndex(GourpIndex);
                if (1 > info.CurrentValue)
                {
                    info.SendValue(1);
                }
            }
        }
    }

    /// <summary>
    /// ORs the ConditionTypeToFlag bit of each earned condition; a win (31) plus Cond_Hit_Head (3)
    /// gives (1 &lt;&lt; 30) | 4.
    /// </summary>
    public int FromStarConditionFlag()
    {
        int flag = 0;

        foreach (var pair in m_threeStar) 
        {
            if (pair.Value)
            {
                flag |= Level.ConditionTypeToFlag((ConditionType)pair.Key);
            }
        }

        return flag;
    }

    /// <summary>
    /// Unlike FromStarConditionFlag, sets the bit at each condition's 1-based position in the
    /// config's Conds list. Example: with Conds [3, 5], earning 5 sets bit 2 (value 4), and a win
    /// key 31 that is not in the list gives position 0, setting bit 0.
    /// </summary>
    public int FromStarFlag()
    {
        int flag = 0;
        int index = 0;
        foreach (var pair in m_threeStar)
        {
            if (pair.Value)
            {
                int nResCondition = GetCondsIndex(pair.Key);
                // Masking with 0x1f keeps the shift count within 0 to 31.
                flag |= 1 << (nResCondition & (0x1f));
            }
            ++index;
        }
        return flag;
    }

    /// <summary>
    /// Returns i + 1 for the first match so that 0 can mean not found.
    /// </summary>
    private int GetCondsIndex(int nConRes)
    {
        int count = GameApp.Instance.Profile.CurrentLevelConfig.Conds.Count;
        for (int i = 0; i < count; i++)
        {
            int res = GameApp.Instance.Profile.CurrentLevelConfig.Conds[i];
            if (res == nConRes) return i + 1;
        }

        return 0;
    }

    /// <summary>
    /// Records true for type when its requirement is met. The time, protection and remaining-life
    /// checks return without recording when gameEnd is false, so they can still pass on a later
    /// call with gameEnd true.
    /// </summary>
    void CheckCondition(int type, int value, bool gameEnd)
    {
        //检查星级的时候，如果已经有了，那么就跳过
        if (m_threeStar.ContainsKey(type))
        {
            return;
        }

        PlayerController.ProfileLayer layer = m_player.ProfileLayerEx;
        PlayerScore score = layer.Score;

        // Kill, headshot and combo counts must reach value, while item and buffer use counts must
        // stay at or below it.
        switch ((ConditionType)type)
        {
            case ConditionType.Cond_Time_Limit:
                {
                    if (!gameEnd)
                    {
                        //游戏没有结束，则不需要检查
                        return;
                    }
                    // GameTime comes from the subclass; the star is earned when it is at or under
                    // the configured limit.
                    if (GameTime <= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            // value is a percentage: 80 passes when TargetHpPercent is at least 0.8.
            case ConditionType.Cond_Protect_Life:
                {
                    if (!gameEnd)
                    {
                        //游戏没有结束，则不需要检查
                        return;
                    }
                    //成功的时候
                    if (score.TargetHpPercent >= (value / 100f))
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            case ConditionType.Cond_Hit_Head:
                {
                    if (score.HeadShot >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            case ConditionType.Cond_Use_LandMine_Time:
                {
                    if (score.LandMineKill >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            case ConditionType.Cond_Hit_Continue:
                {
                    if (score.TopCombo >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            case ConditionType.Cond_Kill_By_AirStrike:
                {
                    if (score.AirstrikeKill >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            case ConditionType.Cond_Kill_By_MachineGun:
                {
                    if (score.MachineGunKill >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            case ConditionType.Cond_Kill_By_LaserSlicer:
                {
                    if (score.LaserSlicerKill >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }

            case ConditionType.Cond_Destroy_Fence:
                {
                    break; 
                }

            case ConditionType.Cond_Kill_By_FingerGun:
                {
                    if (score.FingerGunKill >= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }

            // With value 0, only a run with no item use passes.
            case ConditionType.Cond_Use_Item:
                {
                    if (score.UseItemCount <= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }

            case ConditionType.Cond_Use_Buffer:
                {
                    if (score.UseBufferCount <= value)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }

            case ConditionType.Cond_Left_Life:
                {
                    if (!gameEnd)
                    {
                        return;
                    }
                    // Only finishing with PlayerHP equal to PlayerMaxHP, as recorded in the score,
                    // passes.
                    if (score.PlayerHP == score.PlayerMaxHP)
                    {
                        m_threeStar.Add(type, true);
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    #endregion


    /// <summary>
    /// 已经使用的游戏时间
    /// </summary>
    public float UsedTime
    {
        get
        {
            return m_usedTimer;
        }
    }

    /// <summary>
    /// 重来
    /// </summary>
    public void Restart()
    {
        // Achievement totals are calculated from the score before the menu scene loads and the
        // last state is marked eRestart.
        Player.m_layerProfile.Score.CaculateAchievement();
        GameApp.Instance.LoadMainMenu<MissionMenu_Level>();
        GameApp.Instance.LastState = GameApp.LastGameState.eRestart;
    }

    /// <summary>
    /// 退出
    /// </summary>
    public virtual void Abort()
    {
        // Reports the current level ID as ended without victory, with zero values, to MsgChapter
        // and to the Umeng statistics, including an exit-level event count.
        GameApp.Instance.LoadMainMenu<MissionMenu_Level>();
        GameApp.Instance.LastState = GameApp.LastGameState.eAbort;

        CALVEFEN.LevelList.Level mlevel = GameApp.Instance.Profile.CurrentLevelConfig;
        new MsgChapter().SendEndFight(mlevel.ID, 0, 0, false, null);
        Singleton<UmengEventStatistics>.Instance.EndLevel(mlevel.ID, false);
        Singleton<UmengEventStatistics>.Instance.EventCountInBattle(UmengEventStatistics.EVENT_COUNT.E_EXITLEVEL, GameApp.Instance.Profile.gameMode, mlevel.ID);
 
    }

    /// <summary>
    /// When set and no level exists yet, the next Instance lookup instantiates the config's
    /// ModePrefab instead of searching for an object tagged Level.
    /// </summary>
    public static bool bNeedLoadGameMode = false;
    public static UnityEngine.Object ModePrefab = null; 
    /// <summary>
    /// Checked by Update every frame while Pending; setting it forces a Win.
    /// </summary>
    [HideInInspector]
    public bool ImediateWin = false;

    /// <summary>
    /// Lazily resolves the level. It either instantiates the configured mode prefab once, or finds
    /// the object tagged Level and runs Initialize on its Level, which sets s_instance. A warning
    /// is logged if neither path produces an instance.
    /// </summary>
    public static Level Instance
    {
        get
        {
            if (s_instance == null)
            {
                if (GameApp.Instance != null && bNeedLoadGameMode)
                {
                    CALVEFEN.LevelList.Level mlevel = GameApp.Instance.Profile.CurrentLevelConfig;
                    // If the prefab holds a Level, its Awake runs during Instantiate and sets
                    // s_instance.
                    if (mlevel.ModePrefab != string.Empty)
                    {
                        UnityEngine.Object.Instantiate(Resources.Load(mlevel.ModePrefab));
                        bNeedLoadGameMode = false;
                    }
                }
                else
                {
                    GameObject levelObj = GameObject.FindGameObjectWithTag("Level");
                    if (levelObj)
                    {
                        Level level = levelObj.GetComponent<Level>();

                        if (null != level)
                        {
                            level.Initialize();
                        }
                    }
                }
            }

            if (s_instance == null)
            {
                Debuger.LogWarning("level is NULL");
            }

            return s_instance;
        }
    }

    public ViewModelInGame ViewModelEx
    {
        get
        {
            return m_viewModel;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the view model or its context is missing.
    /// </summary>
    public FpsMenuUi GetFpsMenu()
    {
        if (ViewModelEx == null || ViewModelEx.Context == null)
            return null;

        return ViewModelEx.Context.fpsMenu;
    }

    public PlayerController Player
    {
        get
        {
            return m_player;
        }
    }

    public GameResult Result
    {
        get
        {
            return m_result;
        }

        set
        {
            m_result = value;
        }
    }

    public EffectManager EffectManager
    {
        get
        {
            return m_effectManager;
        }
    }



    public IEnumerable<StayStation> StayStations
    {
        get
        {
            return m_stayStations;
        }
    }

    protected List<Spawner> Spawners { get { return m_spawners; } }
    public List<IEnemyTarget> Targets { get { return m_targets; } }
    public List<IProtectTarget> ProtectTargets { get { return m_protectTargets; } }
    public List<Actor> Actors { get { return m_actors; } }

    public List<Fence> Fences { get { return m_lstFence; } }

    /// <summary>
    /// Yields the leading run of m_targets that shares the first target's Priority. Because
    /// RegisterActor keeps m_targets in descending order, that run is every target with the highest
    /// priority. The sequence is empty when there are no targets.
    /// </summary>
    public IEnumerable<IEnemyTarget> HighestPriorityTargets
    {
        get
        {
            if (m_targets.Count > 0)
            {
                int priority = m_targets[0].Priority;
                yield return m_targets[0];
                for (int i = 1; i < m_targets.Count; ++i)
                {
                    IEnemyTarget t = m_targets[i];

                    if (t.Priority != priority)
                    {
                        break;
                    }

                    yield return t;
                }
            }
        }
    }

    public int TotalTargetsHp
    {
        get
        {
            return m_totalTargetsHp;
        }
    }

    public Camera CurrentCamera
    {
        get
        {
            return m_currentCamera;
        }

        // The event fires only when the value changes and a handler is attached. It fires before
        // the field is updated, so a handler that reads CurrentCamera still sees the old camera.
        set
        {
            if(m_currentCamera != value && OnCameraChange != null)
            {
                OnCameraChange(m_currentCamera, value);
            }
            m_currentCamera = value;
        }
    }

    /// <summary>
    /// Static, so handlers stay attached across Level instances until they are removed.
    /// </summary>
    public static CameraChange OnCameraChange;

    #region IPausable

    public bool PAUSE { get { return m_pause; } }

    /// <summary>
    /// 暂停/取消暂停所有关卡中的游戏对象
    /// </summary>
    /// <param name="pause"></param>
    public void Pause(bool pause)
    {
        if (m_pause == pause)
        {
            return;
        }

        if (pause)
        {
            ReleasePressState();
        }

        m_pause = pause;

        foreach (IPause pausable in m_pausableObjects)
        {
            pausable.Pause = pause;
        }
    }

    /// <summary>
    /// Sends a touch-up for the move joystick's finger, clears FingerManager and resets the pressed
    /// FPS button, so nothing stays pressed through a pause.
    /// </summary>
    public void ReleasePressState()
    { 
        EasyJoystick joystick = Instance.Player.m_moveJoystick;
        if (joystick != null)
        { 
            Gesture gesture = new Gesture();
            gesture.fingerIndex = joystick.JoyStickFinger;
            joystick.SendMessage("On_TouchUp", gesture, SendMessageOptions.DontRequireReceiver);
        }

        FingerManager.GetInstance().Clear();

        Player.FPSLayer.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eNone;
    }

    #endregion

    /// <summary>
    /// Lists the actor kinds this level accepts; subclasses may override it. RegisterActor destroys
    /// the game object of any actor for which this returns false.
    /// </summary>
    public virtual bool AvaliableActor(Actor actor)
    {
        if (actor is Fence) return true;
        if (actor is Spawner) return true;
        if (actor is Enemy) return true;
        if (actor is PlayerController) return true;
        if (actor is StayStation) return true;
        if (actor is ThirdPersonProxy) return true;
        if (actor is ProbBox) return true;
        if (actor is Projectile) return true;
        if (actor is Weapon) return true;
        if (actor is TacticsView) return true;
        if (actor is Target) return true;

        return false;

    }

    public virtual void RegisterActor(Actor actor)
    {
        if (!AvaliableActor(actor))
        {
            Destroy(actor.gameObject);
            return;
        }

        if (actor is Target)
        {
            Target target = actor as Target;
            // Scaling truncates to int: m_maxHp 150 with factor 1.5 gives 225, and 10 with factor
            // 0.35 gives 3.
            target.m_maxHp = (int)(target.m_maxHp * TargetHpFactor);
        }

        if (actor is Fence)
        {
            Fence fence = (Fence)actor;
            m_lstFence.Add(fence);
        }
        else if (actor is Spawner)
        {
            Spawner spawner = (Spawner)actor;
            // Box spawners are still added to m_actors and the pausables, but they are not tracked
            // in m_spawners or hooked to the spawn handler.
            if (spawner.m_type != SpawnerType.Box)
            {
                m_spawners.Add(spawner);
                spawner.m_onSpawn += OnSpawnEntry;
            }
        }
        else if (actor is Enemy)
        {
            Enemy enemy = actor as Enemy;
            // Uses the factors in effect at the current UsedTime; m_maxHp 100 with EnemyHpFactor
            // 1.25 becomes 125.
            enemy.m_maxHp = (int)(enemy.m_maxHp * EnemyHpFactor);
            enemy.m_attackPower *= EnemyAttackPowerFactor;
            enemy.m_scoreFactor *= EnemyScoreFactor;
        }
        else if (actor is StayStation)
        {
            m_stayStations.Add(actor as StayStation);
        }

        if (actor is IEnemyTarget)
        {
            IEnemyTarget target = (IEnemyTarget)actor;
            m_totalTargetsHp += target.MaxHp;
            // Inserts before the first target with a lower Priority, which keeps descending order
            // and places equal priorities in registration order. With priorities [5, 3], a new 3
            // gives [5, 3, 3] and a new 4 gives [5, 4, 3].
            int index = m_targets.FindIndex(t => t.Priority < target.Priority);
            if (index == -1)
            {
                m_targets.Add(target);
            }
            else
            {
                m_targets.Insert(index, target);
            }
        }

        if (actor is IProtectTarget)
        {
            IProtectTarget protectTarget = (IProtectTarget)actor;
            m_protectTargets.Add(protectTarget);
        }

        // LdManager is notified before the actor joins m_actors; RegisterPausable then gives the
        // actor the level's current pause state.
        LdManager.Instance.OnActorSpawn(actor);

        m_actors.Add(actor);
        RegisterPausable(actor);
    }

    /// <summary>
    /// Removes the actor from each registry RegisterActor may have added it to; List.Remove returns
    /// false for an actor that is not present.
    /// </summary>
    public virtual void UnregisterActor(Actor actor)
    {
        if (actor is Fence)
        {
            Fence fence = (Fence)actor;
            m_lstFence.Remove(fence);
        }
        else if (actor is Spawner)
        {
            Spawner spawner = actor as Spawner;
            // The handler is detached only when the spawner was actually in the list, so a
            // repeated unregister does not unbalance the subscription.
            if (spawner.m_type != SpawnerType.Box && m_spawners.Remove(spawner))
            {
                spawner.m_onSpawn -= OnSpawnEntry;
            }
        }
        if (actor is IEnemyTarget)
        {
            m_targets.Remove((IEnemyTarget)actor);
        }

        if (actor is IProtectTarget)
        {
            m_protectTargets.Remove((IProtectTarget)actor);
        }

        m_actors.Remove(actor);
        UnregisterPausable(actor);

        LdManager.Instance.OnActorDestroy(actor);
    }

    /// <summary>
    /// New objects take the current pause state at once, so anything registered before
    /// OnFinishDialogue starts paused.
    /// </summary>
    public void RegisterPausable(IPause obj)
    {
        m_pausableObjects.Add(obj);
        obj.Pause = m_pause;
    }

    public void UnregisterPausable(IPause obj)
    {
        m_pausableObjects.Remove(obj);
    }

    /// <summary>
    /// Returns true when the enemy is the first in its CounterKey group, whether the group is new
    /// or was emptied and refilled. Returns false when the enemy joins a non-empty group or is
    /// already listed.
    /// </summary>
    public bool RegisterCountedEnemy(ICountedEnemy enemy)
    {
        object res = enemy.CounterKey;
        LinkedList<ICountedEnemy> values;
        if (m_enemyCounters.TryGetValue(res, out values))
        {
            if (!values.Contains(enemy))
            {
                values.AddLast(enemy);
                return values.Count == 1;
            }
            else
            {
                return false;
            }
        }
        else
        {
            values = new LinkedList<ICountedEnemy>();
            values.AddLast(enemy);
            m_enemyCounters.Add(res, values);
            return true;
        }
    }

    /// <summary>
    /// Returns true only when removing the enemy empties its group. The empty list stays in the
    /// dictionary, so a later register adds to it and reports true again.
    /// </summary>
    public bool UnregisterCountedEnemy(ICountedEnemy enemy)
    {
        object res = enemy.CounterKey;

        LinkedList<ICountedEnemy> values;
        if (m_enemyCounters.TryGetValue(res, out values))
        {
            LinkedListNode<ICountedEnemy> node = values.Find(enemy);
            if (node != null)
            {
                values.Remove(node);
                return values.Count == 0;
            }
        }
        return false;
    }


    /// <summary>
    /// The base value is -1; subclasses that keep a count can override it.
    /// </summary>
    public virtual int RemainderHeart
    {
        get
        {
            return -1;
        }
    }

    public virtual int RemainderEnemies
    {
        get
        {
            return -1;
        }
    }

    /// <summary>
    /// Scans the pausables rather than m_actors: Unity's bool conversion skips destroyed enemies
    /// and Hp &gt; 0 skips dead ones. Enumeration is lazy, and changing the list during a foreach
    /// makes List throw, so pausables must not be registered or unregistered while the sequence is
    /// being walked.
    /// </summary>
    public IEnumerable<Enemy> Enemies
    {
        get
        {
            foreach (IPause pausable in m_pausableObjects)
            {
                Enemy enemy = pausable as Enemy;
                if (enemy && enemy.Hp > 0)
                {
                    yield return enemy;
                }
            }
        }
    }

    /// <summary>
    /// The null check covers the case where no handler was registered or every handler was removed.
    /// </summary>
    void OnSpawnEntry(Actor actor)
    {
        if (m_spawnHandler != null)
        {
            m_spawnHandler(actor);
        }
    }

    public void RegisterSpawnHandler(Action<Actor> callback)
    {
        m_spawnHandler += callback;
    }

    public void UnregisterSpawnHandler(Action<Actor> callback)
    {
        m_spawnHandler -= callback;
    }

    #region 添加新手取消效果死亡时间调用

    public virtual void LoseConditionReset()
    {
    }
    #endregion  

    #region 添加新手取消无效时间调用
    public virtual void AdvanceLd(CALVEFEN.Ld ld)
    {
    }
    #endregion

    #endregion

    #region Protected Variables

    /// <summary>
    /// Called every frame while the result is Pending; returning Win or Lose ends the game.
    /// </summary>
    protected abstract GameResult EvaluateGameResult();

    /// <summary>
    /// Compared in seconds with the Cond_Time_Limit value when stars are evaluated.
    /// </summary>
    public abstract float GameTime { get; }

    public abstract AdditionalScore AdditionalScores { get; }

    public abstract Enemy.BehaviorPolicy EnemyBehaviorPolicy { get; }

    #endregion
}

/// <summary>
/// Picks a random clip from bgMusic for the background source in Awake and plays it while the
/// component is enabled. It also provides menu handlers that pause or resume the level and update
/// gyro settings.
/// </summary>
public class LevelHelp : MonoBehaviour
{
    #region Public Variables

    public AudioClip[] bgMusic;
    public AudioSource bgAudio;

    #endregion

    #region Basic messages

    void Awake()
    {
        if (bgAudio == null)
        {
            // audio is the legacy Component shortcut for the AudioSource on the same object.
            bgAudio = audio;
        }
        if (bgAudio != null)
        {
            bgAudio.clip = RandomHelper.Element(bgMusic);
        }
    }

    void OnEnable()
    {
        if (bgAudio != null)
        {
            bgAudio.Play();
        }
    }

    void Start()
    {

    }

    void OnDisable()
    {
        if (bgAudio != null)
        {
            bgAudio.Stop();
        }
    }

    #endregion

    #region Main Menu
    /// <summary>
    /// Pauses the level, hides the FPS and props menus when a view model exists, and disables FPS
    /// input and the joystick; ShowUI reverses each of these steps.
    /// </summary>
    public void HideUI()
    {
        Level.Instance.Pause(true);
        ViewModelInGame view = Level.Instance.ViewModelEx;
        if (view != null)
        {
            view.Context.fpsMenu.OnShow(false);
            view.Context.fpsMenu.ShowPropsMenu(false);
        }

        Level.Instance.Player.FPSLayer.InputEnabled = false;
        Level.Instance.Player.UpdateJoyStick(false, false);
        
    }

    public void ShowUI()
    {
        Level.Instance.Pause(false);
        ViewModelInGame view = Level.Instance.ViewModelEx;
        if (view != null)
        {
            view.Context.fpsMenu.OnShow(true);
            view.Context.fpsMenu.ShowPropsMenu(true);
        }

        Level.Instance.Player.FPSLayer.InputEnabled = true;
        Level.Instance.Player.UpdateJoyStick(true, true);

    }

    /// <summary>
    /// When the gyro is open, turns it off and shows the saved value. Otherwise it saves the
    /// current slider value, which relies on UISlider.current, so it must run from a UISlider
    /// callback.
    /// </summary>
    public void OnGyroChange()
    {
        if (GameApp.Instance.Profile.OpenGyro)
        {
            GameApp.Instance.Profile.OpenGyro = false;
            Level.Instance.ViewModelEx.Context.configUI.GyroValue = GameApp.Instance.Profile.GyroValue;
        }
        else
        {
            GameApp.Instance.Profile.GyroValue = UISlider.current.value;
            Level.Instance.ViewModelEx.Context.configUI.GyroValue = UISlider.current.value;
        }
    }

    /// <summary>
    /// Same logic as OnGyroChange, but updates the settings UI of ViewModel.Instance instead of the
    /// in-level config UI.
    /// </summary>
    public void OnGyroChangeOut() 
    {
        if (GameApp.Instance.Profile.OpenGyro)
        {
            GameApp.Instance.Profile.OpenGyro = false;
            ViewModel.Instance.Context.settingsUI.GyroValue = GameApp.Instance.Profile.GyroValue;
        }
        else
        {
            GameApp.Instance.Profile.GyroValue = UISlider.current.value;
            ViewModel.Instance.Context.settingsUI.GyroValue = UISlider.current.value;
        }
    
    }

#endregion
}
