/*
 * Drives the per-frame heads-up display for the player's profile: remaining hearts and enemies,
 * money, the combo, game time, timed shot banners, kill hints, queued text hints and off-screen
 * markers for prop boxes. Initialize(PlayerController) must run first, because it stores the
 * player and registers OnHandle as the layer's handler. Each OnHandle call reads the current
 * Level, pushes values into the lazily fetched PropfileUi, and counts down the banner timers by
 * Time.deltaTime. Text hints come from a FIFO queue, and one is shown at a time for
 * TextHint_ShowTime seconds.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using CALVEFEN.Gui;
using CALVEFEN.Input;
using EventSystem;
using UnityEngine;

public partial class PlayerController
{
	[Serializable]
	public partial class ProfileLayer : GuiLayer
	{
		private const float HeadShot_ShowTime = 0.6f;
		private const float LuckyShot_ShowTime = 0.6f;
		private const float SecKill_ShowTime = 0.6f;
		
		/// <summary>
		/// Only TextHint_ShowTime and TargetHint_ToBorder are used in this file; the other show
		/// times are consumed outside OnHandle.
		/// </summary>
		private const float KillHint_ShowTime = 0.5f;
		private const int KillHint_RaiseSpeed = 100;

		/// <summary>
		/// Seconds each queued text hint stays up, measured by m_textHintTimer counting up from 0.
		/// </summary>
		private const float TextHint_ShowTime = 1.5f;

		/// <summary>
		/// Border distance in pixels, scaled by Screen.height / 640 before use, so at a height of
		/// 1280 it becomes 300.
		/// </summary>
		private const int TargetHint_ToBorder = 150;
		
		public GuiLabel GameScore;
		
		public GuiLabel ComboKill;
		
		public GuiLabel EnemiesIcon;
		
		public GuiLabel Enemies;
		
		public GuiLabel GameTime;
		
		public GuiLabel Hurt;
		
		public GuiDummy KilledHint;

		public GuiLabel TextHint;

		public GUIStyle GameScoreStyle;
		
		public GUIStyle ComboKillStyle;
		
		public Texture EnemiesIconImage;
		
		public GUIStyle EnemiesStyle;
		
		public GUIStyle GameTimeStyle;
		
		public Texture HurtImage;
		
		public GUIStyle KilledHintStyle;

		public GUIStyle TextHintStyle;

		public GuiDummy AddButtleHit;

		public GuiDummy RecoverHit;

		public GuiDummy AddSpeedHit;

		public GuiDummy LimitLessHit;

		public GuiDummy BaseProtectHit;

		public GUIStyle AddButtleHitStyle;

		public GUIStyle RecoverHitStyle;

		public GUIStyle AddSpeedHitStyle;

		public GUIStyle LimitLessHitStyle;

		public GUIStyle BaseProtectHitStyle;

		public float m_comboKillTime;

		private PropfileUi m_internalUI;

		private PlayerScore m_score = new PlayerScore();

		private List<ProbBox> m_LstProbBox = new List<ProbBox>();

		private PlayerController m_player;

		private float m_lastKillTime;

		private int m_comboKill;

		private int m_maxComboKill;
		
		private float m_headShotTimer;
		
		private float m_luckyShotTimer;

		private float m_secKillTimer;

		private UITweener m_flashBlood;

		private List<KillHint> m_killHints = new List<KillHint>();

		private LinkedList<string> m_textHints = new LinkedList<string>();

		/// <summary>
		/// A value of -1 means no text hint is showing; 0 or more is the time the current hint has
		/// been shown.
		/// </summary>
		private float m_textHintTimer = -1;

		public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null)
		{
      // All five hit dummies share one square rect whose side is a fraction of Screen.width,
      // centred on a fixed screen fraction; the height also uses the width so the icon stays
      // square on any aspect ratio.
      AddButtleHit = new GuiDummy(AddButtleHitStyle, false, true,
        new Rect(Screen.width * 0.03867187f - Screen.width * 0.05859375f / 2, Screen.height * 0.93125f - Screen.width * 0.05859375f * 1 / 2, Screen.width * 0.05859375f, Screen.width * 0.05859375f * 1f));
      RecoverHit = new GuiDummy(RecoverHitStyle, false, true,
        new Rect(Screen.width * 0.03867187f - Screen.width * 0.05859375f / 2, Screen.height * 0.93125f - Screen.width * 0.05859375f * 1 / 2, Screen.width * 0.05859375f, Screen.width * 0.05859375f * 1f));
      AddSpeedHit = new GuiDummy(AddSpeedHitStyle, false, true,
        new Rect(Screen.width * 0.03867187f - Screen.width * 0.05859375f / 2, Screen.height * 0.93125f - Screen.width * 0.05859375f * 1 / 2, Screen.width * 0.05859375f, Screen.width * 0.05859375f * 1f));
			LimitLessHit = new GuiDummy(LimitLessHitStyle, false, true,
        new Rect(Screen.width * 0.03867187f - Screen.width * 0.05859375f / 2, Screen.height * 0.93125f - Screen.width * 0.05859375f * 1 / 2, Screen.width * 0.05859375f, Screen.width * 0.05859375f * 1f));
      BaseProtectHit = new GuiDummy(BaseProtectHitStyle, false, true,
        new Rect(Screen.width * 0.03867187f - Screen.width * 0.05859375f / 2, Screen.height * 0.93125f - Screen.width * 0.05859375f * 1 / 2, Screen.width * 0.05859375f, Screen.width * 0.05859375f * 1f));



			// Centred on screen; the integer division floors odd differences, so a 101-pixel gap
			// gives an offset of 50.
			Hurt = new GuiLabel(string.Empty, HurtImage, null, false, true,
				new Rect((Screen.width - HurtImage.width) / 2, (Screen.height - HurtImage.height) / 2, HurtImage.width, HurtImage.height));
			KilledHint = new GuiDummy(KilledHintStyle, false, true,
				new Rect(0, 0, Screen.width * 0.01f, Screen.width * 0.01f));
			// Centred horizontally, with the height derived from the width by a fixed ratio so the
			// label keeps its shape.
			TextHint = new GuiLabel(string.Empty, null, TextHintStyle, false, true,
				new Rect(Screen.width * 0.5f - Screen.width * 0.396875f / 2, Screen.height * 0.3659722f - Screen.width * 0.396875f * 0.1830709f / 2, Screen.width * 0.396875f, Screen.width * 0.396875f * 0.1830709f));
			// The base layer receives just these three elements.
			Initialize(new GuiElement[] {
 				Hurt, KilledHint, TextHint
			}, GameApp.Instance.LocalizationEx.LoadSkin("Profile"), handler, preGuiProc, postGuiProc);
		}

		public PropfileUi InternalUI
		{
			get
			{
				// Fetched from the level's view model on first access, then cached; it stays null
				// until that context exists.
				if (m_internalUI == null)
				{
					m_internalUI = Level.Instance.ViewModelEx.Context.propfileMenu;
				}
				return m_internalUI;
			}
		}

		public int MaxComboKill
		{
			get { return m_maxComboKill; }
		}

	  public void Initialize(PlayerController player)
		{
			m_player = player;
			// Clears leftover prop boxes from an earlier session before the layer starts handling
			// frames.
			m_LstProbBox.Clear();
			Initialize(OnHandle, OnGui);
			// Backdates the last kill so the combo reads as expired: at time 10 with a combo
			// window of 3 it becomes 6, and 10 - 6 = 4 > 3.
			m_lastKillTime = Time.time - m_comboKillTime - 1;
		}

		private void OnHandle()
		{
			Level level = Level.Instance;
			int remainderEnemies = level.RemainderEnemies;
			int remainderHeart = level.RemainderHeart;

			UpdateTargetHints();
			// A negative remaining count means the level does not track hearts, so the heart
			// widget is hidden.
			if (remainderHeart >= 0)
			{
				if (level as Level_ZombieRun != null)
				{
					InternalUI.HeartNumVisible = true;
					InternalUI.HeartNum = remainderHeart;
				}
				InternalUI.HeartVisible = true;

			}
			else
			{
				if (level as Level_ZombieRun != null)
				{
					InternalUI.HeartNumVisible = false;
				}

				InternalUI.HeartVisible = false;
			}
			// The enemy count reuses EnemyNum, but kill-special levels show it under the target
			// widget instead of the enemy widget.
			if (remainderEnemies >= 0)
			{
				if (level as Level_ZombieRun != null)
				{
					InternalUI.EnemyVisible = true;
					InternalUI.EnemyNum = remainderEnemies.ToString();
				}
				else if (level as Level_KillSpecialEx != null)
				{
					InternalUI.TargetVisible = true;
					InternalUI.EnemyNum = remainderEnemies.ToString();
				}
				else
				{
					InternalUI.EnemyVisible = true;
					InternalUI.EnemyNum = remainderEnemies.ToString();
				}

				InternalUI.NumVisible = true;
				if ("N_01" == Application.loadedLevelName)
				{
					InternalUI.EnemyVisible = false;
					InternalUI.NumVisible = false;
				}
			}
			else
			{
				if (level as Level_ZombieRun != null)
				{
					InternalUI.HeartVisible = false;
				}
				else if (level as Level_KillSpecialEx != null)
				{
					InternalUI.TargetVisible = false;
				}
				else
				{
					InternalUI.EnemyVisible = false;
				}
				InternalUI.NumVisible = false;
			}
			InternalUI.ScoreNum = m_player.Profile.Money.ToString();
			// The combo widget is hidden once more than m_comboKillTime seconds pass without a
			// kill.
			if (InternalUI.ComboVisible)
			{
				//超时清空连杀
				if (Time.time - m_lastKillTime > m_comboKillTime)
				{
					m_lastKillTime = 0;
					InternalUI.ComboVisible = false;
				}
			}
			//时间
			float gameTime = Level.Instance.GameTime;
			// Converts seconds to MM:SS, so 125.7 gives minute 2 and second 5, shown as "02:05".
			int minute = (int)(gameTime / 60);
			int second = (int)(gameTime % 60);
			InternalUI.TimeNum = string.Format("{0:00}:{1:00}", minute, second);

			//爆头计时
			if (m_headShotTimer > 0)
			{
				// Each banner timer counts down only while positive, and it is pinned to 0 when it
				// expires so the hide runs once.
				m_headShotTimer -= Time.deltaTime;
				if (m_headShotTimer <= 0)
				{
					InternalUI.HeadShotVisible = false;
					m_headShotTimer = 0;
				}
			}
			if (m_secKillTimer > 0)
			{
				m_secKillTimer -= Time.deltaTime;
				if (m_secKillTimer <= 0)
				{
					InternalUI.SecKillVisible = false;
					m_secKillTimer = 0;
				}
			}
			if (m_luckyShotTimer > 0)
			{
				m_luckyShotTimer -= Time.deltaTime;
				if (m_luckyShotTimer <= 0)
				{
					InternalUI.LuckyShotVisible = false;
					m_luckyShotTimer = 0;
				}
			}
			//击杀提示
			m_killHints.RemoveAll(k => !k.Update(m_player.m_layerFps.Camera));
			//文字提示
			if (m_textHintTimer >= 0)
			{
				m_textHintTimer += Time.deltaTime;
				if (m_textHintTimer >= TextHint_ShowTime)
				{
					LoadNextTextHint();
				}
			}
			else if (m_textHints.Count > 0)
			{
				LoadNextTextHint();
			}
		}

		private void UpdateTargetHints()
		{
			foreach (ProbBox item in m_LstProbBox)
			{
				if (item == null)
				{
					continue;
				}
				var hint = item.ScreenHint;
				if (hint == null)
				{
					continue;
				}
				// Markers are hidden while the tactics view is in FPS mode.
				if (Level.Instance.Player != null && Level.Instance.Player.m_layerTacticsView != null && Level.Instance.Player.m_layerTacticsView.IsInFPSView())
				{
					hint.Visible = false;
					continue;
				}

				Vector2 pos;
				float factor = Screen.height / 640f;
				// The marker is placed only when this call returns true and yields a screen
				// position; otherwise it is hidden.
				if (GuiUtilities.CalculateOffScreenPosition(out pos, m_player.m_layerFps.Camera, item.transform.position, TargetHint_ToBorder * factor))
				{
					// 根据距玩家的距离设置提示框透明度
					float distance = Vector3.Distance(m_player.m_layerFps.Camera.transform.position, item.transform.position);
					// Alpha fades with distance but stays between 0.1 and 0.4: 5 units gives 0.8,
					// clamped to 0.4; 20 units gives 0.2; 25 or more gives 0.1.
					hint.AlphaValue = Mathf.Clamp(1f - (distance / 25f), 0.1f, .4f);

					hint.CenterPoint = pos;
					hint.Percent = item.curLife / item.life;
					hint.Visible = true;
				}
				else
				{
					hint.Visible = false;
				}
			}
		}

		private void LoadNextTextHint()
		{
			// Takes the oldest queued text, restarts the timer at 0, and hides the label once the
			// queue runs dry, returning the timer to idle (-1).
			if (m_textHints.Count > 0)
			{
				TextHint.Text = m_textHints.First.Value;
				TextHint.Visible = true;
				m_textHints.RemoveFirst();
				m_textHintTimer = 0;
			}
			else
			{
				TextHint.Visible = false;
				m_textHintTimer = -1;
			}
		}
	}
}
