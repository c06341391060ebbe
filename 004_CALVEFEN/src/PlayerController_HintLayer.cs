using System;
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public partial class PlayerController
{
	/// <summary>
	/// Text hints shown one after another in the hint panel, each for its OutTime.
	/// </summary>
	[Serializable]
	public class HintLayer : GuiLayer
	{
		private Queue<HintDataBase> m_hints = new Queue<HintDataBase>();
		private HintDataBase m_current;

		public void Initialize(PlayerController player)
		{
			Initialize(OnHandle, null);
		}

		/// <summary>
		/// Queues the hint of this id in the game's hint data: its localized text, formatted with
		/// the two numbers, its show time and colour, and icon or else its own icon. An id the hint
		/// data lacks shows nothing.
		/// </summary>
		public void AddHintText(string key, HintType type, int param1 = 0, int param2 = 0, string icon = "")
		{
			HintDataBase data;
			GameApp.Instance.HintLoader.GetData(key, out data);
			if (data == null)
			{
				return;
			}
			HintDataBase hint = HintDataCreate.Instance.Create(type);
			hint.ID = key;
			hint.eType = type;
			hint.Info = string.Format(GameApp.Instance.LocalizationEx[data.Info], param1, param2);
			hint.Icon = string.IsNullOrEmpty(icon) ? data.Icon : icon;
			hint.OutTime = data.OutTime;
			hint.color = data.color;
			m_hints.Enqueue(hint);
		}

		private void OnHandle()
		{
			if (m_current != null)
			{
				m_current.StartTime += Time.deltaTime;
				if (m_current.StartTime < m_current.OutTime)
				{
					return;
				}
			}
			if (m_current == null && m_hints.Count == 0)
			{
				return;
			}
			HintMenuUi menu = Level.Instance.ViewModelEx.Context.hintMenu;
			if (m_hints.Count > 0)
			{
				m_current = m_hints.Dequeue();
				m_current.StartTime = 0f;
				menu.HintInfo = m_current.Info;
				menu.HintColor = m_current.color;
				menu.HintIcon = m_current.Icon;
				menu.OnShow(true);
			}
			else
			{
				m_current = null;
				menu.OnShow(false);
			}
		}
	}
}
