using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class PlayerTests
{
	/// <summary>Level 101 signed in against the server stand-in, whose record puts the M4, the landmines and the airstrikes in the
	/// fight slots; a cannon tower in the turret bar's first slot, three zombies one after another coming straight at the player
	/// from ahead (in the crosshair) or from where, and a tactics view over the ground; inMenu is what the player does on the menu before.</summary>
	static Level_Defense PlayArmed(Vector3? from = null, System.Action inMenu = null)
	{
		StartServer(afterPrevious: true);
		Level_Defense level = PlayLevel(() =>
		{
			PlayerProfile profile = GameApp.Instance.Profile;
			// The turret the server's record lacks.
			ItemBase cannon = GameApp.Instance.ItemTypeManager.GetItemType(2001).CreateItem(1);
			cannon.ID = 2001;
			profile.Items.Add(cannon);
			profile.TurretSelect[0] = 2001;
			// The zombies come straight at the player, one after another.
			Spawner spawner = Object.FindObjectsOfType<Spawner>()[0];
			spawner.m_spawnRadio = 0f;
			spawner.m_totality = 3;
			spawner.transform.position = from ?? new Vector3(0f, 0f, 10f);
			TacticsViewOverTheGround();
		}, ready: () => GameApp.Instance.UserLogin, inMenu: inMenu);
		Tap();
		// The first weapon is drawn (its Active clip, 1 s).
		EngineHost.RunFrames(30);
		return level;
	}

	[Fact]
	public void ALevelFromTheStagePageHasTheRecordsM4AndPropsAndIsWonByShootingItsZombiesWhileReloadRefillsTheClip()
	{
		Level_Defense level = PlayArmed();
		Gun gun = level.Player.m_gunView.CurrentGun;
		FpsMenuUi menu = level.ViewModelEx.Context.fpsMenu;
		Assert.Equal("M4", level.Player.m_gunView.CurrentWeapon.WeaponName);
		Assert.Equal(new[] { "Landmine", "2", "Airstrike", "2" }, new[] { menu.PropsSet.GetItem(0).PropIcon, menu.PropsSet.GetItem(0).PropCount, menu.PropsSet.GetItem(1).PropIcon, menu.PropsSet.GetItem(1).PropCount });
		Assert.False(menu.PropsSet.GetItem(2).Visible);
		Assert.True(menu.ShowFireButton);

		// The M4 fires a round each time the fire button, pressed, is let go, at the zombie in the crosshair.
		Enemy zombie = level.Enemies.Single();
		menu.OnBtnFire(true);
		EngineHost.RunFrames(2);
		menu.OnBtnFire(false);
		EngineHost.RunFrames(2);
		Assert.Equal(gun.MagSize - 1, gun.LoadedBullets);
		Assert.True(zombie.Hp < zombie.MaxHp);
		// Reload, once the shot's clip is over.
		RunFramesUntil(() => level.Player.m_gunView.Operable);
		menu.OnBtnReload();
		// M4's reload time at rank 0 is 2 s.
		RunFramesUntil(() => gun.LoadedBullets == gun.MagSize);
		Assert.Equal(gun.MagSize, gun.LoadedBullets);

		RunFramesUntil(() =>
		{
			menu.OnBtnFire(true);
			menu.OnBtnFire(false);
			return level.Result != Level.GameResult.Pending;
		});
		Assert.Equal(Level.GameResult.Win, level.Result);
		Assert.Equal(3, level.Player.m_layerProfile.Score.Killed);
	}

	[Fact]
	public void APistolBoughtInTheStoreIsInTheNextFightAndTheWeaponButtonSwitchesToIt()
	{
		Level_Defense level = PlayArmed(inMenu: BuyThePistol);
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
		// The zombies come from the right, out of the crosshair.
		Level_Defense level = PlayArmed(new Vector3(10f, 0f, 0f));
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
		// The zombies come from the right, out of the crosshair.
		Level_Defense level = PlayArmed(new Vector3(10f, 0f, 0f));
		FpsMenuUi menu = level.ViewModelEx.Context.fpsMenu;
		PlayerScore score = level.Player.m_layerProfile.Score;
		Assert.Equal(new object[] { "Landmine", "2", true }, new object[] { menu.PropsSet.GetItem(0).PropIcon, menu.PropsSet.GetItem(0).PropCount, menu.PropsSet.GetItem(0).Visible });
		Assert.Equal("Airstrike", menu.PropsSet.GetItem(1).PropIcon);
		Assert.False(menu.PropsSet.GetItem(2).Visible);

		// The airstrike, swiped along the first zombie's way.
		TapSlot(level, "Panel-PropItems", 1);
		Assert.True(level.PAUSE);
		Drag(OnScreen(new Vector3(10f, 0f, 0f)), OnScreen(new Vector3(5f, 0f, 0f)), OnScreen(new Vector3(1f, 0f, 0f)));
		Assert.False(level.PAUSE);
		RunFramesUntil(() => score.AirstrikeKill == 1 && menu.PropsSet.GetItem(1).PropCount == "1");
		Assert.Equal(1, score.AirstrikeKill);
		Assert.Equal("1", menu.PropsSet.GetItem(1).PropCount);

		// The landmine, put on the next zombie's way.
		TapSlot(level, "Panel-PropItems", 0);
		Drag(OnScreen(new Vector3(3f, 0f, 0f)));
		RunFramesUntil(() => score.LandMineKill == 1);
		Assert.Equal(1, score.LandMineKill);
		Assert.Equal("1", menu.PropsSet.GetItem(0).PropCount);
		Assert.Equal(2, score.UseItemCount);
	}
}
