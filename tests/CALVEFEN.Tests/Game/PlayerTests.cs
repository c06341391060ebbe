using System.Linq;
using System.Threading;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class PlayerTests
{
	/// <summary>Level 101 with an M4, a pistol, two landmines and two airstrikes in the first four fight slots (the props with
	/// the ids the server gives), a cannon tower in the turret bar's first slot, the fire button shown (auto-aim on), three
	/// zombies one after another coming straight at the player and a tactics view over the ground; ready is as StartGame's.</summary>
	static Level_Defense PlayArmed(System.Func<bool> ready = null)
	{
		Level_Defense level = PlayLevel(() =>
		{
			PlayerProfile profile = GameApp.Instance.Profile;
			// What the server's record lacks.
			foreach (int id in new[] { 1001, 1002, 2001, 3001, 3002 }.Where(id => profile.Items.FindItemByTypeID(id) == null))
			{
				ItemBase item = GameApp.Instance.ItemTypeManager.GetItemType(id).CreateItem(id > 3000 ? 2 : 1);
				item.ID = id;
				profile.Items.Add(item);
			}
			profile.FightSelect = new[] { 1001, 1002, 3001, 3002, 0, 0, 0, 0 };
			profile.TurretSelect[0] = 2001;
			GameApp.Instance.AutoAim = true;
			// The zombies come straight at the player, one after another.
			Spawner spawner = Object.FindObjectsOfType<Spawner>()[0];
			spawner.m_spawnRadio = 0f;
			spawner.m_totality = 3;
			TacticsViewOverTheGround();
		}, ready: ready);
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

	[Fact]
	public void ATurretFromTheTurretBarCostsItsEnergyThenTurnsToTheZombieAndHurtsIt()
	{
		Level_Defense level = PlayArmed();
		FpsMenuUi menu = level.ViewModelEx.Context.fpsMenu;
		PlayerController.TacticsViewLayer tactics = level.Player.m_layerTacticsView;
		TurretInGame slot = menu.TurretsSet.GetItem(0);
		Assert.Equal(new object[] { 2001, "CannonTower", "20", 5f }, new object[] { slot.TypeId, slot.PropIcon, slot.CostEnegry, slot.cdMax });
		Assert.Equal(0, menu.TurretsSet.GetItem(1).TypeId);

		// Backing out of the placement without placing resumes play.
		TapSlot(level, "Panel-TurretItems", 0);
		Assert.True(level.PAUSE);
		menu.OnBack();
		EngineHost.RunFrames(2);
		Assert.False(level.PAUSE);
		Assert.True(level.Player.FPSLayer.Enabled);

		// Short of the cannon tower's 20 energy, the placement is refused.
		Vector2 ahead = OnScreen(new Vector3(0f, 0f, 4f));
		TapSlot(level, "Panel-TurretItems", 0);
		Drag(ahead);
		Assert.Empty(tactics.Turrets);
		Assert.False(level.PAUSE);

		level.Player.m_layerProps.EnemyDeathAddEnergy(25);
		TapSlot(level, "Panel-TurretItems", 0);
		Drag(ahead);
		CannonTower cannon = Assert.IsType<CannonTower>(tactics.Turrets.Single());
		Assert.Equal("5", menu.EnergyCurrent);
		Assert.Equal(5f, slot.cd);
		Assert.False(level.PAUSE);

		Enemy zombie = level.Enemies.Single();
		Quaternion aim = cannon.m_gun.rotation;
		RunFramesUntil(() => zombie.Hp < zombie.MaxHp);
		Assert.True(zombie.Hp < zombie.MaxHp);
		Assert.NotEqual(aim, cannon.m_gun.rotation);
		Assert.InRange(slot.cd, 0.1f, 5f);
	}

	[Fact]
	public void AnAirstrikeAndALandmineFromThePropBarKillZombiesAndTheirCountsDrop()
	{
		Thread server = StartServer();
		Level_Defense level = PlayArmed(() => GameApp.Instance.UserLogin);
		FpsMenuUi menu = level.ViewModelEx.Context.fpsMenu;
		PlayerScore score = level.Player.m_layerProfile.Score;
		Assert.Equal(new object[] { "Landmine", "2", true }, new object[] { menu.PropsSet.GetItem(0).PropIcon, menu.PropsSet.GetItem(0).PropCount, menu.PropsSet.GetItem(0).Visible });
		Assert.Equal("Airstrike", menu.PropsSet.GetItem(1).PropIcon);
		Assert.False(menu.PropsSet.GetItem(2).Visible);

		// The airstrike, swiped along the first zombie's way.
		TapSlot(level, "Panel-PropItems", 1);
		Assert.True(level.PAUSE);
		Drag(OnScreen(new Vector3(0f, 0f, 10f)), OnScreen(new Vector3(0f, 0f, 5f)), OnScreen(new Vector3(0f, 0f, 1f)));
		Assert.False(level.PAUSE);
		RunFramesUntil(() => score.AirstrikeKill == 1 && menu.PropsSet.GetItem(1).PropCount == "1");
		Assert.Equal(1, score.AirstrikeKill);
		Assert.Equal("1", menu.PropsSet.GetItem(1).PropCount);

		// The landmine, put on the next zombie's way.
		TapSlot(level, "Panel-PropItems", 0);
		Drag(OnScreen(new Vector3(0f, 0f, 3f)));
		RunFramesUntil(() => score.LandMineKill == 1);
		Assert.Equal(1, score.LandMineKill);
		Assert.Equal("1", menu.PropsSet.GetItem(0).PropCount);
		Assert.Equal(2, score.UseItemCount);
		DataNetworkManager.Instance.Disconnect();
		Assert.True(server.Join(5000));
	}
}
