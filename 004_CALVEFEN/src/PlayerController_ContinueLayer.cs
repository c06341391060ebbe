using System;
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public partial class PlayerController
{
	/// <summary>
	/// Shown when the fight is lost: continue (the player revives and the targets destroyed
	/// meanwhile are rebuilt), up to m_maxContinues times in a fight, or give up.
	/// </summary>
	[Serializable]
	public class ContinueLayer : GuiLayer
	{
		public GuiButton Yes;
		public GuiButton No;

		public GUIStyle ButtonStyle;
		public int m_maxContinues = 1;

		private PlayerController m_player;
		private int m_continues;
		private List<Target> m_deadTargets = new List<Target>();

		public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null)
		{
			Yes = new GuiButton(new LocLoader(GameApp.Instance.LocalizationEx, "Auto.Continue.Yes"), ButtonStyle, true, true, false,
				new Rect(Screen.width * 0.41171875f - Screen.width * 0.15625f / 2f, Screen.height * 0.6673611f - Screen.width * 0.15625f * 0.525f / 2f, Screen.width * 0.15625f, Screen.width * 0.15625f * 0.525f), false);
			No = new GuiButton(new LocLoader(GameApp.Instance.LocalizationEx, "Auto.Continue.No"), ButtonStyle, true, true, false,
				new Rect(Screen.width * 0.5890625f - Screen.width * 0.15625f / 2f, Screen.height * 0.6673611f - Screen.width * 0.15625f * 0.525f / 2f, Screen.width * 0.15625f, Screen.width * 0.15625f * 0.525f), false);
			Initialize(new GuiElement[] { Yes, No }, GameApp.Instance.LocalizationEx.LoadSkin("Continue"), handler, preGuiProc, postGuiProc, null);
		}

		public void Initialize(PlayerController player)
		{
			m_player = player;
			Initialize(OnHandle, null);
			Enabled = false;
		}

		/// <summary>
		/// Pauses the game until the player decides.
		/// </summary>
		public void Show()
		{
			Yes.Visible = m_continues < m_maxContinues;
			Enabled = true;
			m_player.PauseGame(true);
		}

		private void OnHandle()
		{
			if (Yes.Visible && Yes)
			{
				OnBtnYes();
			}
			else if (No)
			{
				OnBtnNo();
			}
		}

		public void OnBtnYes()
		{
			Enabled = false;
			m_continues++;
			foreach (Target target in m_deadTargets)
			{
				target.OnReborn();
			}
			m_deadTargets.Clear();
			m_player.Revive();
			m_player.PauseGame(false);
		}

		/// <summary>
		/// Gives up: the fight ends lost.
		/// </summary>
		public void OnBtnNo()
		{
			Enabled = false;
			m_player.EndFight(false);
		}

		public void OnTargetDeath(Target target)
		{
			m_deadTargets.Add(target);
		}
	}
}
