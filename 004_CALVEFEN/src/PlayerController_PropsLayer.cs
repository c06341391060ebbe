using System;
using System.Linq;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public partial class PlayerController
{
	/// <summary>
	/// The prop and turret bars of the FPS menu. A tapped prop opens the tactics view to use it; a
	/// tapped turret opens it to place one, paid with the energy the kills bring, after which its
	/// slot cools down.
	/// </summary>
	[Serializable]
	public class PropsLayer : GuiLayer
	{
		private const string PropPanel = "Panel-PropItems";
		private const string TurretPanel = "Panel-TurretItems";

		public int m_maxEnergy = 100;
		public int m_maxTurrets = 5;

		private PlayerController m_player;
		private int m_energy;
		private PropItem m_selectedProp;
		private TurretItem m_selectedTurret;
		private int m_selectedTurretSlot = -1;
		private bool m_inTurretTacticsView;

		public void Initialize(PlayerController player)
		{
			m_player = player;
			Initialize(OnHandle, null);
			GameApp.Instance.UsingProps = Enumerable.Range(0, m_player.Profile.FightSelect.Length).Select(i => m_player.Profile.GetSelectFightItem(i) as PropItem).ToArray();
			// The tutorial's prop bar holds its own newbie towers, an item no server record holds.
			if (Level_Tutorial.Instance != null)
			{
				PropItem towers = (PropItem)GameApp.Instance.ItemTypeManager.GetItemType(CommonDefine.USER_GUIDE_TOWER).CreateItem(CommonDefine.ID_NEWBIE_TOWER_NUM);
				towers.ID = CommonDefine.ID_NEWBIE_TOWER;
				GameApp.Instance.UsingProps = new[] { towers };
			}
			UpdatePropsSet();
			LoadTurrets();
			AddEnergy(0);
		}

		/// <summary>
		/// The prop bar: each used prop's icon and count, in the order of the fight slots; the slots
		/// past them are hidden.
		/// </summary>
		public void UpdatePropsSet()
		{
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu == null)
			{
				return;
			}
			PropItem[] props = GameApp.Instance.UsingProps.Where(p => p != null).ToArray();
			for (int i = 0; i < menu.PropsSet.Count; i++)
			{
				PropInGame slot = menu.PropsSet.GetItem(i);
				PropItem prop = i < props.Length ? props[i] : null;
				slot.Visible = prop != null;
				slot.PropIcon = prop != null ? prop.Image : string.Empty;
				slot.PropCount = prop != null ? prop.Count.ToString() : string.Empty;
			}
		}

		/// <summary>
		/// The turret bar: one entry a turret slot of the profile, empty where the slot holds none.
		/// </summary>
		private void LoadTurrets()
		{
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu == null)
			{
				return;
			}
			for (int i = 0; i < (int)EQUIPMENT_BAR.ICON_MAX; i++)
			{
				TurretInGame slot = new TurretInGame();
				slot.Reset();
				TurretItem turret = m_player.Profile.Items.FindItemByTypeID(m_player.Profile.GetTurretSelect(i)) as TurretItem;
				if (turret != null)
				{
					slot.TypeId = turret.TypeID;
					slot.PropIcon = turret.Image;
					slot.CostEnegry = turret.TypeInfo.Energy.ToString();
					slot.cdMax = turret.TypeInfo.CoolDown;
				}
				menu.TurretsSet.Add(slot);
			}
		}

		/// <summary>
		/// Counts the turret slots' cool-down down while the game runs.
		/// </summary>
		private void OnHandle()
		{
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu == null || Level.Instance.PAUSE)
			{
				return;
			}
			for (int i = 0; i < menu.TurretsSet.Count; i++)
			{
				TurretInGame slot = menu.TurretsSet.GetItem(i);
				if (slot.cd > 0f)
				{
					slot.cd = Mathf.Max(0f, slot.cd - Time.deltaTime);
					slot.cdPercent = slot.cd / slot.cdMax;
				}
			}
		}

		/// <summary>
		/// The layer stands for the prop bar, so switching it shows or hides the bar.
		/// </summary>
		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				FpsMenuUi menu = Level.Instance.GetFpsMenu();
				if (menu != null)
				{
					menu.ShowPropsMenu(value);
				}
			}
		}

		/// <summary>
		/// The slot tapped is the object under the finger, named by its index in its bar.
		/// </summary>
		public void OnPropItemClick()
		{
			GameObject slot = UICamera.hoveredObject;
			int index;
			if (slot == null || !int.TryParse(slot.name, out index) || !GuideComm.Instance.CanDropUse)
			{
				return;
			}
			TacticsViewLayer.State state = m_player.m_layerTacticsView.CurrentState;
			if (state == TacticsViewLayer.State.Begin || state == TacticsViewLayer.State.End)
			{
				return;
			}
			for (Transform t = slot.transform; t != null; t = t.parent)
			{
				if (t.name == TurretPanel)
				{
					SelectTurret(index);
					return;
				}
			}
			SelectProp(index);
		}

		private void SelectProp(int index)
		{
			PropItem prop = GameApp.Instance.UsingProps.Where(p => p != null).ElementAtOrDefault(index);
			if (prop == null || prop.Count <= 0)
			{
				return;
			}
			ResetPropButtonImage(m_selectedProp);
			m_selectedProp = prop;
			SetSlotColor(PropPanel, index, Color.yellow);
			m_player.PauseGame(true);
			m_player.m_layerFps.Enabled = false;
			m_player.m_layerTacticsView.Restore(prop);
		}

		private void SelectTurret(int index)
		{
			TurretItem turret = m_player.Profile.Items.FindItemByTypeID(m_player.Profile.GetTurretSelect(index)) as TurretItem;
			if (turret == null)
			{
				return;
			}
			TurretsNoSelect();
			m_selectedTurret = turret;
			m_selectedTurretSlot = index;
			m_inTurretTacticsView = true;
			SetSlotColor(TurretPanel, index, Color.yellow);
			m_player.m_layerFps.Enabled = false;
			if (m_player.m_layerTacticsView.CurrentState == TacticsViewLayer.State.Ended)
			{
				m_player.PauseGame(true);
				m_player.m_layerTacticsView.RestoreTurret(turret);
			}
			else
			{
				m_player.m_layerTacticsView.UseTurret(turret);
			}
		}

		/// <summary>
		/// Pays for the selected turret with its energy and starts its slot's cool-down; false when
		/// none is selected, the turrets are full, the energy is short or the slot is cooling down.
		/// </summary>
		public bool PlaceSelectTurret()
		{
			if (m_selectedTurret == null || IsFullTurrets() || m_energy < m_selectedTurret.TypeInfo.Energy)
			{
				return false;
			}
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			TurretInGame slot = menu != null ? menu.TurretsSet.GetItem(m_selectedTurretSlot) : null;
			if (slot != null && slot.cd > 0f)
			{
				return false;
			}
			AddEnergy(-m_selectedTurret.TypeInfo.Energy);
			if (slot != null)
			{
				slot.cd = slot.cdMax;
				slot.cdPercent = 1f;
			}
			return true;
		}

		public bool IsFullTurrets()
		{
			return m_player.m_layerTacticsView.Turrets.Count() >= m_maxTurrets;
		}

		public void TurretsNoSelect()
		{
			if (m_selectedTurretSlot >= 0)
			{
				SetSlotColor(TurretPanel, m_selectedTurretSlot, Color.white);
			}
			m_selectedTurret = null;
			m_selectedTurretSlot = -1;
		}

		public bool IsInTurretTacticesView()
		{
			return m_inTurretTacticsView;
		}

		/// <summary>
		/// Leaves turret placement.
		/// </summary>
		public void SetTurretTacticsView()
		{
			m_inTurretTacticsView = false;
			TurretsNoSelect();
		}

		/// <summary>
		/// Takes down the tactics view's buttons, which only its normal state keeps up to date, and
		/// resumes play, also when the prop or turret was not placed.
		/// </summary>
		public void BackToFpsView()
		{
			m_player.PauseGame(false);
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu != null)
			{
				menu.TurretDeleteShow = false;
				menu.DirectionTowerShow = false;
			}
		}

		/// <summary>
		/// Unmarks the prop's slot.
		/// </summary>
		public void ResetPropButtonImage(PropItem prop)
		{
			if (prop == null)
			{
				return;
			}
			int index = Array.IndexOf(GameApp.Instance.UsingProps.Where(p => p != null).ToArray(), prop);
			if (index >= 0)
			{
				SetSlotColor(PropPanel, index, Color.white);
			}
			if (prop == m_selectedProp)
			{
				m_selectedProp = null;
			}
		}

		/// <summary>
		/// A picture sequence is over: nothing stays selected from it.
		/// </summary>
		public void EndPropGuide()
		{
			ResetPropButtonImage(m_selectedProp);
			TurretsNoSelect();
		}

		public void EnemyDeathAddEnergy(int energy)
		{
			AddEnergy(energy);
		}

		private void AddEnergy(int energy)
		{
			m_energy = Mathf.Clamp(m_energy + energy, 0, m_maxEnergy);
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu != null)
			{
				menu.EnergyPercent = (float)m_energy / m_maxEnergy;
				menu.EnergyCurrent = m_energy.ToString();
			}
		}

		private static void SetSlotColor(string panel, int index, Color color)
		{
			UISprite sprite = GameUIAPI.GetWidgetCompent<UISprite>(panel, index.ToString());
			if (sprite)
			{
				sprite.color = color;
			}
		}
	}
}
