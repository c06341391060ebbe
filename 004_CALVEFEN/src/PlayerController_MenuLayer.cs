/*
 * Pause menu for the player. Initialize(player) must run before Show: it stores the player that
 * pausing goes through, builds the buttons and leaves the layer disabled. Show enables the layer
 * and pauses the game. On each GUI pass, OnHandle checks Resume, Restart and Quit in that order
 * and acts only on the first that tests true. Resume unpauses the game, while Restart and Quit
 * hide the layer and hand over to the level.
 */
using System;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public partial class PlayerController
{
	/// <summary>
	/// The pause menu: resume, restart or quit the level.
	/// </summary>
	[Serializable]
	public class MenuLayer : GuiLayer
	{
		public GuiButton Resume;
		public GuiButton Restart;
		public GuiButton Quit;

		public GUIStyle ButtonStyle;

		private PlayerController m_player;

		public void Initialize(Action handler, Action preGuiProc, Action postGuiProc = null)
		{
			// Three buttons stacked at the centre, each 0.156 of the screen width wide.
			Resume = NewButton("Auto.Menu.Resume", 0.4f);
			Restart = NewButton("Auto.Menu.Restart", 0.5f);
			Quit = NewButton("Auto.Menu.Quit", 0.6f);
			Initialize(new GuiElement[] { Resume, Restart, Quit }, GameApp.Instance.LocalizationEx.LoadSkin("Menu"), handler, preGuiProc, postGuiProc, null);
		}

		/// <summary>
		/// Centres the button horizontally and puts its centre at y times the screen height, with a
		/// height 0.525 of its width. On a 1280-wide screen this gives a 200×105 button whose left
		/// edge is at 540.
		/// </summary>
		private GuiButton NewButton(string key, float y)
		{
			return new GuiButton(new LocLoader(GameApp.Instance.LocalizationEx, key), ButtonStyle, true, true, false,
				new Rect(Screen.width * 0.5f - Screen.width * 0.15625f / 2f, Screen.height * y - Screen.width * 0.15625f * 0.525f / 2f, Screen.width * 0.15625f, Screen.width * 0.15625f * 0.525f), false);
		}

		public void Initialize(PlayerController player)
		{
			m_player = player;
			Initialize(OnHandle, null);
			Enabled = false;
		}

		private void OnHandle()
		{
			if (Resume)
			{
				OnBtnResume();
			}
			else if (Restart)
			{
				Enabled = false;
				Level.Instance.Restart();
			}
			else if (Quit)
			{
				Enabled = false;
				Level.Instance.Abort();
			}
		}

		public void Show()
		{
			Enabled = true;
			m_player.PauseGame(true);
		}

		public void OnBtnResume()
		{
			Enabled = false;
			m_player.PauseGame(false);
		}
	}
}
