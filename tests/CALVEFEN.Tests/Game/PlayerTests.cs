using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class PlayerTests
{
	/// <summary>Level 101 with an M4 and a pistol in the first two fight slots, a cannon tower in the turret bar's first slot, the
	/// fire button shown (auto-aim on), the zombie coming straight at the player and a tactics view over the ground.</summary>
	static Level_Defense PlayArmed()
	{
		Level_Defense level = PlayLevel(() =>
		{
			PlayerProfile profile = GameApp.Instance.Profile;
			foreach (int id in new[] { 1001, 1002, 2001 })
			{
				profile.Items.Add(GameApp.Instance.ItemTypeManager.GetItemType(id).CreateItem(1));
			}
			profile.FightSelect[0] = 1001;
			profile.FightSelect[1] = 1002;
			profile.TurretSelect[0] = 2001;
			GameApp.Instance.AutoAim = true;
			// The zombie comes straight at the player.
			Object.FindObjectsOfType<Spawner>()[0].m_spawnRadio = 0f;
			SceneObject<TacticsView>("TacticsView", v =>
			{
				Child(v, "Camera", new Vector3(0f, 20f, 0f)).AddComponent<Camera>().transform.localEulerAngles = new Vector3(90f, 0f, 0f);
				Child(v, "CameraLimiter_A", new Vector3(-20f, 0f, -20f));
				Child(v, "CameraLimiter_B", new Vector3(20f, 30f, 20f));
				GameObject map = Child(v, "TurretMap", Vector3.zero);
				map.layer = StaticLayer.TurretMap;
				map.transform.localScale = new Vector3(40f, 0.2f, 40f);
				map.AddComponent<BoxCollider>();
			});
		});
		Tap();
		// The first weapon is drawn (its Active clip, 1 s).
		EngineHost.RunFrames(30);
		return level;
	}

	[Fact]
	public void FiringShootsTheZombieAndReloadRefillsTheClip()
	{
		Level_Defense level = PlayArmed();
		Gun gun = level.Player.m_gunView.CurrentGun;
		Enemy zombie = level.Enemies.Single();
		float hp = zombie.Hp;
		int bullets = gun.LoadedBullets;

		FpsMenuUi menu = level.ViewModelEx.Context.fpsMenu;
		menu.OnBtnFire(true);
		menu.OnBtnFire(false);
		EngineHost.RunFrames(5);

		Assert.True(zombie.Hp < hp);
		Assert.Equal(bullets - 1, gun.LoadedBullets);
		menu.OnBtnReload();
		EngineHost.RunFrames(50);
		Assert.Equal(bullets - 1, gun.LoadedBullets);
		// M4's reload time at rank 0 is 2 s.
		EngineHost.RunFrames(15);
		Assert.Equal(gun.MagSize, gun.LoadedBullets);
	}

	[Fact]
	public void TheWeaponButtonSwitchesToTheSecondFightSlotsWeapon()
	{
		Level_Defense level = PlayArmed();
		GunView view = level.Player.m_gunView;
		PlayerWeapon m4 = view.CurrentWeapon;
		Assert.Equal("M4", m4.WeaponName);

		level.ViewModelEx.Context.fpsMenu.OnBtnChangeWeapon();
		EngineHost.RunFrames(2);
		Assert.True(view.InChangingWeapon);
		// The M4 is put away (1 s), the pistol drawn (1 s).
		EngineHost.RunFrames(62);

		Assert.Equal("Pistol", view.CurrentWeapon.WeaponName);
		Assert.False(view.InChangingWeapon);
		Assert.False(m4.gameObject.activeSelf);
	}

	static GameObject Child(Component parent, string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>The turret bar's first slot, tapped (NGUI's hovered object), then a tap on the ground in the tactics view.</summary>
	static void PlaceTurret(Level level)
	{
		UICamera.hoveredObject = GameUIAPI.GetWidget("Panel-TurretItems", "0");
		level.ViewModelEx.Context.fpsMenu.OnPropItemClick();
		EngineHost.RunFrames(2);
		EngineHost.SetTouches(new Touch(0, new Vector2(Screen.width / 2, Screen.height / 3), Vector2.zero, TouchPhase.Began));
		EngineHost.RunFrame();
		EngineHost.SetTouches();
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void ATurretFromTheTurretBarTakesItsEnergyAndIsRefusedWhenShort()
	{
		Level_Defense level = PlayArmed();
		PlayerController.TacticsViewLayer tactics = level.Player.m_layerTacticsView;

		PlaceTurret(level);
		Assert.Empty(tactics.Turrets);
		Assert.False(level.PAUSE);

		level.Player.m_layerProps.EnemyDeathAddEnergy(25);
		PlaceTurret(level);
		Turret turret = tactics.Turrets.Single();
		Assert.IsType<CannonTower>(turret);
		Assert.Equal("5", level.ViewModelEx.Context.fpsMenu.EnergyCurrent);
		Assert.False(level.PAUSE);
	}
}
