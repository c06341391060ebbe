using System;
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using CALVEFEN.Gui;

public partial class PlayerController
{
	/// <summary>
	/// The first-person view: turns the view with the yaw finger and carries out the button the
	/// FPS menu (or the auto-aim) pressed last, on the weapons picked for the fight.
	/// </summary>
	[Serializable]
	public class FpsLayer : GuiLayer
	{
		public enum FpsPressedButton
		{
			eNone,
			/// <summary>
			/// The fire button is held: a fully automatic gun keeps firing.
			/// </summary>
			eFireDown,
			/// <summary>
			/// The fire button was released: one shot.
			/// </summary>
			eFireUp,
			eReload,
			eView,
			eWeapon,
			ePause,
			eTurnBack,
			eTacticsView,
		}

		/// <summary>
		/// The fight slots a weapon can be picked in.
		/// </summary>
		private const int FightSlots = 8;
		private const float MaxPitch = 60f;

		private PlayerController m_player;
		private List<PlayerWeapon> m_weapons = new List<PlayerWeapon>();
		private int m_weaponIndex;
		private bool m_inputEnabled = true;
		private float m_pitch;

		public FpsPressedButton CurPressedButton { get; set; }

		public void Initialize(PlayerController player)
		{
			m_player = player;
			Initialize(OnHandle, null);
			LoadWeapons();
			if (m_weapons.Count > 0)
			{
				m_player.m_gunView.SwitchWeapon(m_weapons[0], null);
			}
		}

		/// <summary>
		/// Puts the weapons of the profile's fight slots under the weapon camera, hidden.
		/// </summary>
		private void LoadWeapons()
		{
			PlayerProfile profile = GameApp.Instance.Profile;
			for (int i = 0; i < FightSlots; i++)
			{
				WeaponItem item = profile.GetSelectFightItem(i) as WeaponItem;
				if (item == null)
				{
					continue;
				}
				ItemType type = GameApp.Instance.ItemTypeManager.GetItemType(item.TypeID);
				GameObject obj = UnityEngine.Object.Instantiate(Resources.Load(type.ResName)) as GameObject;
				PlayerWeapon weapon = obj.GetComponent<PlayerWeapon>();
				weapon.transform.parent = m_player.m_gunView.transform;
				weapon.WeaponName = item.Name;
				weapon.Category = item.Category;
				weapon.ModifyProperties(item.PropertyDic);
				obj.SetActive(false);
				m_weapons.Add(weapon);
			}
		}

		private void OnHandle()
		{
			if (!m_inputEnabled || Level.Instance.PAUSE)
			{
				return;
			}
			if (m_player.m_rotateEnabled && !m_player.IsTurnBacking)
			{
				Vector2 offset = FingerManager.GetInstance().GetMoveOffset(FingerManager.FINGER_TAG.finger_yaw);
				m_player.transform.Rotate(0f, offset.x, 0f);
				m_pitch = Mathf.Clamp(m_pitch - offset.y, -MaxPitch, MaxPitch);
				m_player.m_head.localEulerAngles = new Vector3(m_pitch, 0f, 0f);
			}
			HandleButton();
			UpdateMenu();
		}

		private void HandleButton()
		{
			FpsPressedButton button = CurPressedButton;
			// Only a held fire button stays pressed; every other press is carried out once.
			if (button != FpsPressedButton.eFireDown)
			{
				CurPressedButton = FpsPressedButton.eNone;
			}
			GunView view = m_player.m_gunView;
			switch (button)
			{
				case FpsPressedButton.eFireDown:
				case FpsPressedButton.eFireUp:
					if (view.CurrentGun)
					{
						Fire(button == FpsPressedButton.eFireUp);
					}
					break;
				case FpsPressedButton.eReload:
					if (view.CurrentGun)
					{
						view.Reload();
					}
					break;
				case FpsPressedButton.eView:
					if (view.CurrentGun)
					{
						view.SwitchAiming();
					}
					break;
				case FpsPressedButton.eWeapon:
					if (m_weapons.Count > 1)
					{
						ChangeWeapon((m_weaponIndex + 1) % m_weapons.Count);
					}
					break;
				case FpsPressedButton.ePause:
					m_player.ShowMenu(true);
					break;
				case FpsPressedButton.eTurnBack:
					m_player.TurnBack();
					break;
				case FpsPressedButton.eTacticsView:
					if (m_player.m_layerTacticsView.Restore(null))
					{
						Enabled = false;
					}
					break;
			}
		}

		/// <summary>
		/// Fires from the screen centre. A gun with a projectile launches it; any other gun hits
		/// what the ray meets. An empty magazine is reloaded.
		/// </summary>
		private void Fire(bool fireButtonUpped)
		{
			GunView view = m_player.m_gunView;
			Gun gun = view.CurrentGun;
			Projectile projectile;
			if (!view.Fire(fireButtonUpped, out projectile, false))
			{
				if (gun.LoadedBullets <= 0 && view.Operable)
				{
					view.Reload();
				}
				return;
			}
			Ray ray = Camera.ScreenPointToRay(view.ShootPoint);
			if (projectile)
			{
				projectile.Initialize(gun, ray.origin, Quaternion.LookRotation(ray.direction));
				return;
			}
			foreach (DamageResult result in gun.GetHitObject(ray))
			{
				Hit(gun, result);
			}
		}

		/// <summary>
		/// A lucky shot (m_luckyRate percent of shots) does double damage.
		/// </summary>
		private void Hit(Gun gun, DamageResult result)
		{
			float damage = result.damage;
			Transform root = result.hit.transform.root;
			Enemy enemy = root.GetComponent<Enemy>();
			Turret turret = root.GetComponent<Turret>();
			if ((enemy && !enemy.InSameTeam(m_player.Team)) || (turret && !turret.InSameTeam(m_player.Team)))
			{
				if (UnityEngine.Random.value * 100f < gun.m_luckyRate)
				{
					damage *= 2f;
					m_player.m_layerProfile.OnLuckyShot();
				}
			}
			if (enemy && !enemy.InSameTeam(m_player.Team))
			{
				enemy.HitFrom = m_player.transform.position;
				enemy.TakeDamageFromWeapon(m_player, gun, damage, result.hit.transform, result.hit.point);
			}
			else if (turret && !turret.InSameTeam(m_player.Team))
			{
				turret.TakeDamage(m_player, damage, result.hit.transform, result.hit.point);
			}
		}

		private void UpdateMenu()
		{
			FpsMenuUi menu = Level.Instance.GetFpsMenu();
			if (menu == null)
			{
				return;
			}
			Gun gun = m_player.m_gunView.CurrentGun;
			if (gun)
			{
				menu.BulletsInfo = string.Format("{0}/{1}", gun.LoadedBullets, gun.UnloadedBullets < 0 ? "--" : gun.UnloadedBullets.ToString());
				menu.MagPercent = gun.MagSize > 0 ? (float)gun.LoadedBullets / gun.MagSize : 0f;
			}
			menu.HPPercent = m_player.HpPercent;
		}

		/// <summary>
		/// What the screen centre points at: enemies, turrets or the scene.
		/// </summary>
		public RaycastHit[] TestHit()
		{
			return HitTest.Test(Camera.ScreenPointToRay(m_player.m_gunView.ShootPoint), StaticLayer.EnemyMask | StaticLayer.TurretMask | StaticLayer.SceneMask);
		}

		/// <summary>
		/// Draws the weapon of this index among the fight slots' weapons, unless it is drawn.
		/// </summary>
		public void ChangeWeapon(int index)
		{
			if (index != m_weaponIndex && index < m_weapons.Count && m_player.m_gunView.Operable)
			{
				m_weaponIndex = index;
				m_player.m_gunView.SwitchWeapon(m_weapons[index], null);
			}
		}

		public void ThrowGrenade(Grenade grenade)
		{
			m_player.m_gunView.ThrowGrenade(grenade);
		}

		/// <summary>
		/// Back from the tactics view: the scene camera is the level's camera again.
		/// </summary>
		public void Restore()
		{
			Level.Instance.CurrentCamera = Camera;
			CurPressedButton = FpsPressedButton.eNone;
			Enabled = true;
		}

		/// <summary>
		/// A blow knocks the player out of the scope and lets go of the fire button.
		/// </summary>
		public void FlashWeapon()
		{
			CurPressedButton = FpsPressedButton.eNone;
			Gun gun = m_player.m_gunView.CurrentGun;
			if (gun && gun.IsAiming)
			{
				m_player.m_gunView.SwitchAiming();
			}
		}

		public void RestoreAllGunBullets()
		{
			foreach (PlayerWeapon weapon in m_weapons)
			{
				Gun gun = weapon as Gun;
				if (gun)
				{
					gun.RestoreBullets();
				}
			}
		}

		/// <summary>
		/// Moves to the next stay station.
		/// </summary>
		public void OnFastMoveStation()
		{
			m_player.m_layerTacticsView.SelectNextStay();
		}

		/// <summary>
		/// Steps onto the closest stay station, or off the one the player stands at.
		/// </summary>
		public void OnStayStation()
		{
			if (m_player.HideStayStation)
			{
				return;
			}
			if (m_player.StayStation != null)
			{
				m_player.StayStation = null;
				m_player.UpdateJoyStick(true, true);
			}
			else
			{
				m_player.m_layerTacticsView.SelectClosestStay();
			}
		}

		public Camera Camera
		{
			get { return m_player.m_camera; }
		}

		public bool InputEnabled
		{
			get { return m_inputEnabled; }
			set { m_inputEnabled = value; }
		}

		public bool InChangingWeapon
		{
			get { return m_player.m_gunView.InChangingWeapon; }
		}
	}
}
