/*
 * Builds the level's wave plan in Awake: for each round it creates new Spawner objects at the
 * positions of named children of /Spawners and fills them from GameApp's wave table, then
 * publishes itself as the static instance. Update runs only the PreStart phase. That phase shows
 * victory text for m_VictoryTime seconds, may open the weapon-change menu, then counts down
 * m_CountTime. At zero it moves to Doing and RoundStart activates the current round's spawners,
 * summing their totals into m_curAmount. DecSpawner lowers that count and IsRoundOver reports when
 * it is used up. RoundEnd advances the round index and NextRound returns to PreStart with both
 * counters rearmed.
 */
using UnityEngine;
using System.Collections.Generic;


public class RoundSpawnerManager : MonoBehaviour
{
    /// <summary>
    /// Update does work only in PreStart; Doing and End leave it idle, and None is never assigned
    /// in this class.
    /// </summary>
    public enum RoundProcess
    {
        PreStart,
        Doing,
        End,
        None
    }

    #region struct
	/// <summary>
	/// m_ReviseInfo is reapplied to m_spawner on every RoundStart, and m_Enable decides whether the
	/// spawner's object is activated then.
	/// </summary>
	[System.Serializable]
	public class SpawnerCondition
	{
		public Spawner m_spawner;
        public SpawnerStruct m_ReviseInfo;
		public bool m_Enable = true;
	}

	/// <summary>
	/// One round's settings; Awake copies the factors from the wave table, and they are exposed
	/// through CurrentRound.
	/// </summary>
	[System.Serializable]
	public class SpawnerList
	{
		public float m_enemyHpFactor = 1;
		public float m_enemyAttackPowerFactor = 1;
        public float m_enemyScoreFactor = 1;
        public float m_propsAttackPowerFactor = 1;
		public List<SpawnerCondition> m_lstSpawner = new List<SpawnerCondition>();
	}
	#endregion

    public GUIStyle m_GuiCountDown;
    /// <summary>
    /// Seconds left in the next-wave countdown, reduced by Time.deltaTime each unpaused PreStart
    /// frame.
    /// </summary>
    private float m_TimeCounter = 0;
    /// <summary>
    /// Starts at 0, so the first countdown skips the victory text; NextRound sets it to
    /// m_VictoryTime.
    /// </summary>
    private float m_VictoryCounter = 0;
    /// <summary>
    /// Inspector values are overwritten in Awake from the wave table.
    /// </summary>
    public int m_CountTime = 10;
    public int m_VictoryTime = 1;

	//wave info
	private int m_curRound = 1;
	private RoundProcess m_eProcess = RoundProcess.PreStart;
	public List<SpawnerList> m_lstRoundSpawner = new List<SpawnerList>();

    #region global 
    
    /// <summary>
    /// Stays null until the end of Awake.
    /// </summary>
    public static RoundSpawnerManager m_sRoundSpawnerManager = null;

    public RoundProcess PorcessType
    {
        get
        {
            return m_eProcess;
        }
    }

    /// <summary>
    /// Both branches return the static field, so callers get null before Awake has run.
    /// </summary>
    public static RoundSpawnerManager Instance()
    {
        if (m_sRoundSpawnerManager == null)
        {
            return null;
        }

        return m_sRoundSpawnerManager;
    }
    #endregion

    #region waveSpawner
	/// <summary>
	/// Remaining spawn count for the current round: the sum of its spawners' Totality, lowered by
	/// DecSpawner.
	/// </summary>
	private int m_curAmount = 0;
    private RoundUI uiRound ;
    #endregion

    /// <summary>
    /// Requires a root object named Spawners with a child named after each entry's ScriptObject;
    /// GameObject.Find returns null otherwise, and reading its transform then throws.
    /// </summary>
    protected void Awake()
    {
        //generate
        CALVEFEN.WaveSpawnerInfo.WaveSpawner waveSpawnner = GameApp.Instance.WaveSpawnerInfo.GetWaveSpawnerByName(Application.loadedLevelName);
        // This seeds the first countdown from the wave plan, and m_CountTime takes the same value
        // so that NextRound refills every later countdown from the plan as well.
        m_TimeCounter = waveSpawnner.CountTime;
        m_CountTime = (int)waveSpawnner.CountTime;
        m_VictoryTime = waveSpawnner.VictoryTime;
        m_lstRoundSpawner.Clear();
        foreach (CALVEFEN.WaveSpawnerInfo.RoundInfo info in waveSpawnner.ListRoundInfo)
        {
            SpawnerList list = new SpawnerList();
            list.m_enemyAttackPowerFactor = info.EnemyAttackPowerFactor;
            list.m_enemyHpFactor = info.EnemyHpFactor;
            list.m_enemyScoreFactor = info.EnemyScoreFactor;
            list.m_propsAttackPowerFactor = info.PropsAttackPowerFactor;
            foreach (CALVEFEN.WaveSpawnerInfo.Spawner spawner in info.ListSpawner)
            {
                SpawnerCondition condition = new SpawnerCondition();
                GameObject cObj = GameObject.Find("/Spawners");
                GameObject spawnerObj = GameObject.Find("/Spawners/" + spawner.ScriptObject);
                // The scene child only supplies a position; a new GameObject with its own Spawner
                // is created for every entry, in every round, under /Spawners.
                GameObject obj = new GameObject();
                obj.transform.position = spawnerObj.transform.position;
                obj.transform.parent = cObj.transform;
                obj.AddComponent(typeof(Spawner));
                condition.m_spawner = obj == null ? null : obj.GetComponent<Spawner>();
                condition.m_spawner.Objects = spawner.Robots;
                condition.m_spawner.Totality = spawner.Totality;
                condition.m_spawner.MinInterval = spawner.IntervalMin;
                condition.m_spawner.MaxInterval = spawner.IntervalMax;
                condition.m_spawner.SpawnRadio = spawner.SpawnRadio;

                // The spawn effect is optional and is left unset when /Spawners carries no
                // RoundSpawnerEffectManager.
                RoundSpawnerEffectManager effectMgr = cObj.GetComponent<RoundSpawnerEffectManager>();
                if (effectMgr != null)
                {
                    condition.m_spawner.m_spawnEffect = effectMgr.GetSpawnEffect(spawner.SpawnEffect);
                }

                // The timing and limit values are kept here as well as on the spawner, so
                // RoundStart can push them back through ReviseInfo each time the round begins.
                condition.m_ReviseInfo = new SpawnerStruct();
                condition.m_ReviseInfo.m_firtTime = spawner.FirstTime;
                condition.m_ReviseInfo.m_intervalMin = spawner.IntervalMin;
                condition.m_ReviseInfo.m_intervalMax = spawner.IntervalMax;
                condition.m_ReviseInfo.m_spawnRadio = spawner.SpawnRadio;
                condition.m_ReviseInfo.m_maxAlive = spawner.MaxAlive;
                condition.m_ReviseInfo.m_totality = spawner.Totality;

                list.m_lstSpawner.Add(condition);
            }
            m_lstRoundSpawner.Add(list);
        }
        m_sRoundSpawnerManager = this;

        // The round UI gets the total round count and stays hidden until Update's PreStart branch
        // shows it.
        uiRound = Level.Instance.ViewModelEx.Context.roundUI;
        uiRound.MaxRound = m_lstRoundSpawner.Count;
        uiRound.CurRound = m_curRound;
        uiRound.VisiableCount = false;
        uiRound.Visiable = false;
        // On a restart the first wave begins at once, with no PreStart countdown.
        if (null != GameApp.Instance.Loader && GameApp.Instance.Loader.Restart)
        {
            m_eProcess = RoundProcess.Doing;
            RoundStart();
        }
    }
    /// <summary>
    /// Does not change m_curRound; that is RoundEnd's job. It restarts both counters, so Update
    /// shows victory text for m_VictoryTime seconds and then counts down m_CountTime. It also
    /// refills the player's gun bullets.
    /// </summary>
    public void NextRound()
    {
        m_eProcess = RoundProcess.PreStart;
        m_TimeCounter = m_CountTime;
        m_VictoryCounter = m_VictoryTime;
        Level.Instance.Player.m_layerFps.RestoreAllGunBullets();
    }
	/// <summary>
	/// Deactivates the spawner objects of the one-based round nRound; values out of range, such as
	/// 0 before the first round, do nothing.
	/// </summary>
	private void ResetPreRound(int nRound)
	{
		if(nRound>0 && nRound <=m_lstRoundSpawner.Count)
		{
			SpawnerList list = m_lstRoundSpawner[nRound-1];
			for (int i = 0; i < list.m_lstSpawner.Count; ++i)
			{
				SpawnerCondition condition = list.m_lstSpawner[i];
				if (null == condition || null == condition.m_spawner)
					continue;

				condition.m_spawner.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// First disables the previous round's spawners. For example, with m_curRound 3,
	/// ResetPreRound(2) turns off round 2, then list index 2 is activated. Outside the valid range,
	/// m_curAmount keeps its old value.
	/// </summary>
	public void RoundStart()
	{
		ResetPreRound(m_curRound-1);
		if(m_curRound>0 && m_curRound <=m_lstRoundSpawner.Count)
		{
            m_curAmount = 0;
			SpawnerList list = m_lstRoundSpawner[m_curRound-1];
			for (int i = 0; i < list.m_lstSpawner.Count; ++i)
			{
				SpawnerCondition condition = list.m_lstSpawner[i];
				if (null == condition || null == condition.m_spawner)
					continue;

				condition.m_spawner.gameObject.SetActive(condition.m_Enable);
                condition.m_spawner.ReviseInfo(condition.m_ReviseInfo);
				condition.m_spawner.Round = true;

				// With two spawners of Totality 5 and 8, m_curAmount becomes 13, and DecSpawner
				// must run 13 times before IsRoundOver is true.
				m_curAmount += condition.m_spawner.Totality;
			}
		}
	}

	/// <summary>
	/// Returns null outside rounds 1..Count, for example after RoundEnd on the last round.
	/// </summary>
	public SpawnerList CurrentRound
	{
		get
		{
			if(m_curRound>0 && m_curRound <=m_lstRoundSpawner.Count)
			{
				return m_lstRoundSpawner[m_curRound-1];
			}
			return null;
		}
	}

	public int CurrentAmount
	{
		get
		{
			return  m_curAmount;
		}
	}
	public int CurrentRoundIndex
	{
		get
		{
			return  m_curRound;
		}
        // Unlike RoundEnd's increment, setting the index also refreshes the UI at once.
        set
        {
            m_curRound = value;
            uiRound.CurRound = m_curRound;
        }
	}

	public void RoundEnd()
	{
		// End leaves Update idle until NextRound sets PreStart again.
		m_eProcess = RoundProcess.End;
		m_curRound ++;
	}

	public void DecSpawner()
	{
		m_curAmount --;
	}

	public bool IsRoundOver()
	{
		// Uses <= 0, so extra decrements still count as over.
		return m_curAmount <= 0;
	}

	public bool IsAllRoundOver()
	{
		// With 3 rounds, this becomes true once RoundEnd has raised m_curRound to 4.
		int round = m_lstRoundSpawner.Count;
		return m_curRound > round;
	}
	
	void Start ()
	{

	}
	
	void Update ()
	{
        switch (m_eProcess)
        {
            case RoundProcess.PreStart:
                {
                    // While paused, neither counter advances.
                    if (!Level.Instance.PAUSE)
                    {
                        // for show info 场景切换前的提示在这里实现
                          CALVEFEN.Localization loc = GameApp.Instance.LocalizationEx;
                          {
                              uiRound.Visiable = true;

                              if (m_VictoryCounter > 0)
                              {
                                  uiRound.VisiableCount = false;
                                  uiRound.Visiable = true;

                                  uiRound.WaitTxt = loc["Round.Victory"];
                                  m_VictoryCounter -= Time.deltaTime;
                              }
                              else
                              {
                                  if (!uiRound.VisiableCount && GameApp.Instance.WaveLevelList.CheckWeaponChange(CurrentRoundIndex))
                                  {
                                      if (Level.Instance.Player.m_layerTacticsView.CurrentState != PlayerController.TacticsViewLayer.State.End && Level.Instance.Player.m_layerTacticsView.CurrentState != PlayerController.TacticsViewLayer.State.Ended)
                                      {
                                          Level.Instance.Player.m_layerTacticsView.BackToFPSView();
                                          return;
                                      }
                                      else if (Level.Instance.Player.m_layerTacticsView.CurrentState == PlayerController.TacticsViewLayer.State.End)
                                      {
                                          return;
                                      }
                                      else
                                      {
                                          Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.OnShow(true);
                                      }
                                  }

                                  uiRound.CurRound = m_curRound;
                                  uiRound.WaitTxt = loc["Round.Next.Wave"];
                                  // The value is truncated before the subtraction, so a fresh
                                  // 10-second count shows 10 first and 9.7 shows 9.
                                  uiRound.WaitTime = (int)(m_TimeCounter);
                                  m_TimeCounter -= Time.deltaTime;
                                  uiRound.VisiableCount = true;

                                  // At zero the UI is hidden and the round's spawners start.
                                  if (m_TimeCounter <= 0)
                                  {
                                      m_eProcess = RoundProcess.Doing;
                                      uiRound.Visiable = false;
                                      uiRound.VisiableCount = false;
                                      RoundStart();
                                  }
                              }
                          }
                    }
                }
                break;
            case RoundProcess.Doing:
                break;
            case RoundProcess.End:
                break;
        }
	}
}
