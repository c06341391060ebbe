using System;
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

/// <summary>
/// The player: a pawn seen in the first person, and its screen layers. The level calls OnUpdate
/// and OnGui every frame, paused or not, and they run and draw the layers, so the menus work while
/// the game is paused.
/// </summary>
public partial class PlayerController : Pawn, IAttackTarget, IEnemyTarget
{
	public enum PLAYER_POSITION
	{
		/// <summary>
		/// Walks with the move joystick.
		/// </summary>
		POSITION_FREE,
		/// <summary>
		/// Stands at a stay station.
		/// </summary>
		POSITION_FIXED,
	}

	public FpsLayer m_layerFps = new FpsLayer();
	public TacticsViewLayer m_layerTacticsView = new TacticsViewLayer();
	public PropsLayer m_layerProps = new PropsLayer();
	public ProfileLayer m_layerProfile = new ProfileLayer();
	public HintLayer m_layerHint = new HintLayer();
	public LdLayer m_layerLd = new LdLayer();
	public MenuLayer m_layerMenu = new MenuLayer();
	public ContinueLayer m_layerContinue = new ContinueLayer();

	/// <summary>
	/// The scene camera, under m_head.
	/// </summary>
	public Camera m_camera;
	/// <summary>
	/// Pitches the view; the player's own transform yaws it.
	/// </summary>
	public Transform m_head;
	public GunView m_gunView;
	public EasyJoystick m_moveJoystick;
	public ThirdPersonProxy m_thirdPerson;
	public int m_priority;
	public float m_entityRadius = 0.5f;
	/// <summary>
	/// Money for a kill, times the enemy's score factor.
	/// </summary>
	public int m_killScore = 10;
	public float m_turnBackTime = 0.5f;
	/// <summary>
	/// How long the poison overlay stays after the last poisoning.
	/// </summary>
	public float m_polluteShowTime = 1f;

	private GuiLayerGroup m_layers = new GuiLayerGroup();
	private PLAYER_POSITION m_positionType = PLAYER_POSITION.POSITION_FREE;
	private StayStation m_stayStation;
	private bool m_hideStayStation;
	private bool m_rotateEnabled = true;
	private float m_turnBackAngle;
	private float m_polluteTime;

	protected override void Awake()
	{
		base.Awake();
		m_team = Team.Player;
	}

	protected override void Start()
	{
		base.Start();
		Level.Instance.CurrentCamera = m_camera;
		m_layerFps.Initialize(this);
		m_layerTacticsView.Initialize(this);
		// The tactics view starts ended, as its Ended() leaves it.
		m_layerTacticsView.Enabled = false;
		m_layerProps.Initialize(this);
		m_layerProfile.Initialize(this);
		m_layerHint.Initialize(this);
		m_layerLd.Initialize();
		m_layerMenu.Initialize(this);
		m_layerContinue.Initialize(this);
		foreach (GuiLayer layer in new GuiLayer[] { m_layerFps, m_layerTacticsView, m_layerProps, m_layerProfile, m_layerHint, m_layerLd, m_layerMenu, m_layerContinue })
		{
			m_layers.Add(layer);
		}
	}

	protected override void Update()
	{
		base.Update();
		if (m_turnBackAngle > 0f)
		{
			float step = Mathf.Min(m_turnBackAngle, 180f / m_turnBackTime * Time.deltaTime);
			transform.Rotate(0f, step, 0f);
			m_turnBackAngle -= step;
		}
		FpsMenuUi menu = Level.Instance.GetFpsMenu();
		if (menu != null && menu.PolluteVisible && Time.time - m_polluteTime > m_polluteShowTime)
		{
			menu.PolluteVisible = false;
		}
	}

	/// <summary>
	/// Runs the layers' handlers; the level calls it every frame.
	/// </summary>
	public void OnUpdate()
	{
		m_layers.Update();
	}

	/// <summary>
	/// Draws the layers; the level calls it from its OnGUI, as pausing disables the player.
	/// </summary>
	public void OnGui()
	{
		m_layers.OnGUI();
	}

	public override bool Pause
	{
		set
		{
			base.Pause = value;
			if (m_gunView)
			{
				m_gunView.Pause = value;
			}
		}
	}

	#region Damage

	/// <summary>
	/// An invincible or protected player takes no damage.
	/// </summary>
	public override bool TakeDamage(Actor Instigator, float attackPower, Transform part, Vector3 point)
	{
		if (Invincible || Protected)
		{
			return false;
		}
		return base.TakeDamage(Instigator, attackPower, part, point);
	}

	protected override void OnDamage(Transform part)
	{
		m_layerProfile.OnHurt();
	}

	/// <summary>
	/// The player stays in the scene when it dies; the level sees the HP and ends the game.
	/// </summary>
	protected override void OnDeath()
	{
		m_layerFps.CurPressedButton = FpsLayer.FpsPressedButton.eNone;
	}

	/// <summary>
	/// Poison lowers the HP without a blow, so there is no hurt overlay.
	/// </summary>
	public void SetPolluteHp(float hp)
	{
		SetHp(hp);
	}

	public float PolluteTime
	{
		get { return m_polluteTime; }
		set { m_polluteTime = value; }
	}

	/// <summary>
	/// Damages the player if it is of another team and within radius of center.
	/// </summary>
	public static void RangeDamage(float damage, Vector3 center, float radius, Team team)
	{
		foreach (Collider collider in HitTest.OverlapSphere_UniqueObject(center, radius, StaticLayer.PlayerMask))
		{
			PlayerController player = collider.transform.root.GetComponent<PlayerController>();
			if (player && !player.InSameTeam(team))
			{
				player.TakeDamage(null, damage, collider.transform, center);
			}
		}
	}

	#endregion

	#region Kills

	public void OnKill(Enemy enemy, Weapon weapon)
	{
		m_layerProfile.OnKill(enemy, weapon, Mathf.RoundToInt(m_killScore * enemy.m_scoreFactor));
	}

	/// <summary>
	/// A head shot earns the weapon's additional score.
	/// </summary>
	public void OnHeadShoot(Enemy enemy, Weapon weapon)
	{
		PlayerWeapon playerWeapon = weapon as PlayerWeapon;
		m_layerProfile.OnHeadShot(playerWeapon ? playerWeapon.m_headShottedAdditionalScore : 0);
	}

	/// <summary>
	/// A kill from full HP with one shot.
	/// </summary>
	public void OnSecKill()
	{
		m_layerProfile.OnSecKill();
	}

	/// <summary>
	/// Counts a prop the server let the player use, and shows its count in the bar: the server's item
	/// record has brought the new count (an item with ID 0 is counted down by the tactics view).
	/// </summary>
	public void OnUsedPropItem(PropItem prop)
	{
		m_layerProfile.Score.UseItemCount++;
		m_layerProps.UpdatePropsSet();
	}

	#endregion

	#region Game flow

	public void PauseGame(bool pause)
	{
		Level.Instance.Pause(pause);
	}

	/// <summary>
	/// Shows the pause menu (pausing the game) or hides it.
	/// </summary>
	public void ShowMenu(bool show)
	{
		if (show)
		{
			m_layerMenu.Show();
		}
		else
		{
			m_layerMenu.Enabled = false;
		}
	}

	/// <summary>
	/// The level's result is in: a win ends the fight, a loss offers to continue.
	/// </summary>
	public void OnGameEnd()
	{
		m_layerFps.InputEnabled = false;
		UpdateJoyStick(false, false);
		if (Level.Instance.Result == Level.GameResult.Win)
		{
			EndFight(true);
		}
		else
		{
			m_layerContinue.Show();
		}
	}

	/// <summary>
	/// Back into the fight after a loss: full HP, input on, and the level's lose conditions reset.
	/// </summary>
	public void Revive()
	{
		RestoreHp();
		Level.Instance.LoseConditionReset();
		Level.Instance.Result = Level.GameResult.Pending;
		m_layerFps.InputEnabled = true;
		UpdateJoyStick(m_positionType == PLAYER_POSITION.POSITION_FREE, true);
	}

	/// <summary>
	/// Reports the fight (a level of the normal mode with its stars, to the server and to
	/// analytics), adds the run to the achievements and goes to the score page.
	/// </summary>
	public void EndFight(bool win)
	{
		Level level = Level.Instance;
		level.Pause(true);
		PlayerScore score = m_layerProfile.Score;
		score.PlayerHP = Hp;
		score.PlayerMaxHP = MaxHp;
		float targetsHp = 0f;
		foreach (IEnemyTarget target in level.Targets)
		{
			targetsHp += target.HP;
		}
		score.TargetHpPercent = level.TotalTargetsHp > 0 ? targetsHp / level.TotalTargetsHp : 1f;
		GameApp.Instance.LastWin = win;
		GameApp.Instance.LastStarFlag = 0;
		if (Profile.gameMode == PlayerProfile.GameMode.Normal && Profile.CurrentLevelConfig != null)
		{
			level.EvaluateGameStar(win, true);
			GameApp.Instance.LastStarFlag = level.FromStarFlag();
			new MsgChapter().SendEndFight(Profile.CurrentLevelConfig.ID, m_layerProfile.Money, GameApp.Instance.LastStarFlag, win, null);
			Singleton<UmengEventStatistics>.Instance.EndLevel(Profile.CurrentLevelConfig.ID, win);
		}
		score.CaculateAchievement();
		// A won tutorial is the end of the new player's guide level.
		if (win && Level_Tutorial.Instance != null)
		{
			Profile.NewGuide = false;
		}
		GameApp.Instance.LoadMainMenu<LevelScoreMenu>();
	}

	#endregion

	#region View and position

	/// <summary>
	/// Turns the player half round over m_turnBackTime.
	/// </summary>
	public void TurnBack()
	{
		if (!IsTurnBacking)
		{
			m_turnBackAngle = 180f;
		}
	}

	public bool IsTurnBacking
	{
		get { return m_turnBackAngle > 0f; }
	}

	/// <summary>
	/// Shows or hides the move joystick and lets the view turn or not.
	/// </summary>
	public void UpdateJoyStick(bool move, bool rotate)
	{
		if (m_moveJoystick)
		{
			m_moveJoystick.gameObject.SetActive(move);
		}
		m_rotateEnabled = rotate;
	}

	public void ChangeOpMode(PLAYER_POSITION type)
	{
		m_positionType = type;
		FpsMenuUi menu = Level.Instance.GetFpsMenu();
		if (menu != null)
		{
			menu.InOutStay = type == PLAYER_POSITION.POSITION_FIXED ? "getout_B" : "getout";
		}
	}

	public void ChangeToThirdPerson()
	{
		m_layerFps.Enabled = false;
		m_gunView.gameObject.SetActive(false);
		m_thirdPerson.transform.position = transform.position;
		m_thirdPerson.transform.rotation = transform.rotation;
		m_thirdPerson.gameObject.SetActive(true);
	}

	public void ChangeToFirstPerson()
	{
		if (m_thirdPerson)
		{
			m_thirdPerson.gameObject.SetActive(false);
		}
		m_gunView.gameObject.SetActive(true);
	}

	/// <summary>
	/// Setting a station puts the player on it; null sets the player free.
	/// </summary>
	public StayStation StayStation
	{
		get { return m_stayStation; }
		set
		{
			m_stayStation = value;
			if (value != null)
			{
				transform.position = value.transform.position;
				transform.rotation = value.transform.rotation;
				ChangeOpMode(PLAYER_POSITION.POSITION_FIXED);
			}
			else
			{
				ChangeOpMode(PLAYER_POSITION.POSITION_FREE);
			}
		}
	}

	/// <summary>
	/// Levels without stay stations hide the station button.
	/// </summary>
	public bool HideStayStation
	{
		get { return m_hideStayStation; }
		set
		{
			m_hideStayStation = value;
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu != null)
			{
				menu.StayStationShow = !value;
			}
		}
	}

	public PLAYER_POSITION PlayerPositionType
	{
		get { return m_positionType; }
	}

	#endregion

	#region Properties

	public PlayerProfile Profile
	{
		get { return GameApp.Instance.Profile; }
	}

	public FpsLayer FPSLayer
	{
		get { return m_layerFps; }
	}

	public PropsLayer PropsLayerEx
	{
		get { return m_layerProps; }
	}

	public ProfileLayer ProfileLayerEx
	{
		get { return m_layerProfile; }
	}

	public HintLayer HintLayerEx
	{
		get { return m_layerHint; }
	}

	public MenuLayer MenuLayerEx
	{
		get { return m_layerMenu; }
	}

	public ContinueLayer ContinueLayerEx
	{
		get { return m_layerContinue; }
	}

	public LdLayer Layer
	{
		get { return m_layerLd; }
	}

	public ThirdPersonProxy ThirdPerson
	{
		get { return m_thirdPerson; }
	}

	public bool Invincible { get; set; }

	/// <summary>
	/// Shielded: no damage and no poison.
	/// </summary>
	public bool Protected { get; set; }

	public Vector3 Position
	{
		get { return transform.position; }
	}

	public float EntityRadius
	{
		get { return m_entityRadius; }
	}

	int IEnemyTarget.Priority
	{
		get { return m_priority; }
	}

	int IEnemyTarget.MaxHp
	{
		get { return m_maxHp; }
	}

	#endregion

	public partial class LdLayer
	{
		/// <summary>
		/// Left from the picture layer's first screen form; only cleared now.
		/// </summary>
		public GuiLabel Picture = new GuiLabel(string.Empty, null, null, false, false, new Rect());

		private CALVEFEN.Ld m_ld;
		private bool m_run;
		private bool m_show;
		private float m_lastTime;
		private int m_next;
	}

	public partial class ProfileLayer
	{
		private const float Hurt_ShowTime = 0.3f;

		private float m_hurtEndTime;
		private int m_money;

		public PlayerScore Score
		{
			get { return m_score; }
		}

		/// <summary>
		/// The money earned in this fight.
		/// </summary>
		public int Money
		{
			get { return m_money; }
		}

		/// <summary>
		/// Shows a supply box's life at the screen border while the box is off screen.
		/// </summary>
		public void ScreenHitAdd(ProbBox box)
		{
			box.ScreenHint = new GuiBloodBar(null, null, new Rect(0, 0, Screen.width * 0.1f, Screen.width * 0.0125f));
			m_LstProbBox.Add(box);
		}

		/// <summary>
		/// Draws the boxes' hints, and the hurt overlay while it lasts.
		/// </summary>
		private void OnGui()
		{
			m_LstProbBox.RemoveAll(box => !box);
			foreach (ProbBox box in m_LstProbBox)
			{
				if (box.ScreenHint != null)
				{
					box.ScreenHint.OnGUI(false);
				}
			}
			Hurt.Visible = Time.time < m_hurtEndTime;
		}

		public void OnHurt()
		{
			m_hurtEndTime = Time.time + Hurt_ShowTime;
		}

		/// <summary>
		/// Counts the kill and the combo (kills within m_comboKillTime of each other), marks the
		/// spot and pays the money.
		/// </summary>
		public void OnKill(Enemy enemy, Weapon weapon, int money)
		{
			m_score.Killed++;
			if (weapon is Landmine)
			{
				m_score.LandMineKill++;
			}
			else if (weapon is Airstrike)
			{
				m_score.AirstrikeKill++;
			}
			m_comboKill = Time.time - m_lastKillTime <= m_comboKillTime ? m_comboKill + 1 : 1;
			m_lastKillTime = Time.time;
			m_maxComboKill = Mathf.Max(m_maxComboKill, m_comboKill);
			m_score.TopCombo = m_maxComboKill;
			InternalUI.ComboVisible = m_comboKill > 1;
			m_killHints.Add(new KillHint(KilledHint, enemy.transform.position, KillHint_ShowTime, KillHint_RaiseSpeed));
			AddMoney(money);
		}

		public void OnHeadShot(int money)
		{
			m_score.HeadShot++;
			m_headShotTimer = HeadShot_ShowTime;
			InternalUI.HeadShotVisible = true;
			AddMoney(money);
		}

		public void OnSecKill()
		{
			m_secKillTimer = SecKill_ShowTime;
			InternalUI.SecKillVisible = true;
		}

		public void OnLuckyShot()
		{
			m_luckyShotTimer = LuckyShot_ShowTime;
			InternalUI.LuckyShotVisible = true;
		}

		private void AddMoney(int money)
		{
			m_money += money;
			m_player.Profile.Money += money;
		}
	}
}
