using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class PVPAndEnemyTests
{
	/// <summary>Level 101 with the target at target and a spawner of one enemy; the dialogue and the first hint are tapped through.</summary>
	static Level_Defense PlayLevel(Vector3 target, string enemy = "Zombie")
	{
		Level_Defense level = LevelScene.PlayLevel(target: target, enemy: enemy);
		Tap();
		return level;
	}

	/// <summary>Frames until the zombie's next attack clip plays, then the clip's "Attack" event.</summary>
	static void Bite(Enemy zombie)
	{
		while (zombie.AnimController.IsPlaying(zombie.AnimController.Attack))
		{
			EngineHost.RunFrame();
		}
		for (int i = 0; i < 300 && !zombie.AnimController.IsPlaying(zombie.AnimController.Attack); i++)
		{
			EngineHost.RunFrame();
		}
		zombie.transform.Find("Mesh").SendMessage("Attack", SendMessageOptions.RequireReceiver);
	}

	[Fact]
	public void TheZombieBitesTheTargetThenThePlayerWhoComesNear()
	{
		Level_Defense level = PlayLevel(new Vector3(0f, 0f, 5f));
		Enemy zombie = level.Enemies.Single();
		Target target = Object.FindObjectsOfType<Target>().Single();

		Bite(zombie);
		Assert.Equal(90f, target.Hp);
		Assert.True(zombie.InAttackRange(target));

		// The player walks within the zombie's find radius: it leaves the target for him.
		level.Player.transform.position = new Vector3(0f, 0f, 8f);
		EngineHost.RunFrames(2);
		Bite(zombie);
		Assert.Equal(90f, level.Player.Hp);
		Assert.Equal(90f, target.Hp);
	}

	[Fact]
	public void AWoundedBruteRoarsAndRunsFasterForAWhile()
	{
		Level_Defense level = PlayLevel(new Vector3(0f, 0f, 5f), "Brute");
		Enemy brute = level.Enemies.Single();
		EngineHost.RunFrames(20);
		float speed = brute.GetSpeed();

		brute.TakeDamage(level.Player, 70f, null, Vector3.zero);
		for (int i = 0; i < 300 && !brute.AnimController.IsPlaying("Roar"); i++)
		{
			EngineHost.RunFrame();
		}
		Assert.True(brute.AnimController.IsPlaying("Roar"));
		// The roar clip's "SpawnBuff" event.
		brute.transform.Find("Mesh").SendMessage("OnAnimationSkill", "SpawnBuff", SendMessageOptions.RequireReceiver);
		EngineHost.RunFrame();
		Assert.Equal(speed + 1f, brute.GetSpeed());
		EngineHost.RunFrames(70);
		Assert.Equal(speed, brute.GetSpeed());
	}

	[Fact]
	public void TheGorillasClawReachesThePlayerThroughHisColliderAndBlursHisSight()
	{
		// The target to protect stands by the player, so whichever the Gorilla goes for, its claw reaches him.
		Level_Defense level = PlayLevel(Vector3.zero, "Gorilla");
		Enemy gorilla = level.Enemies.Single();
		for (int i = 0; i < 500 && !gorilla.AnimController.IsPlaying("Skill"); i++)
		{
			EngineHost.RunFrame();
		}
		Assert.True(gorilla.AnimController.IsPlaying("Skill"));

		// The claw clip's "LeftAttack" event: a sphere cast down from the claw meets the player's collider.
		gorilla.transform.Find("Mesh").SendMessage("OnAnimationSkill", "LeftAttack", SendMessageOptions.RequireReceiver);
		EngineHost.RunFrame();
		Assert.Equal(100f - 20f * level.EnemyAttackPowerFactor, level.Player.Hp);
		Assert.True(level.ViewModelEx.Context.fpsMenu.EyeVisible);
	}

	/// <summary>The PVP page's challenge of the player's own base, then what the PVP map holds: the level, an area
	/// spawner of a zombie for each of two areas, the door of the second area and the defender.</summary>
	static Level_PVP ChallengeOwnBase(int openAreas, int timeLimit)
	{
		PlayerProfile profile = StartGame().Profile;
		profile.pvpInfo.OpenAreaNum = openAreas;
		profile.pvpInfo.Zombies["Zombie"] = new PlayerProfile.PVPInfo.Zombie(3001, 1) { HP = 80, Attack = 7 };
		GameApp.Instance.GetViewModel().GetMenu<PVPModeMenu>().OnBtnChallengeYouself();
		EngineHost.RunFrames(1);
		Assert.Equal("PVP", EngineHost.LoadedLevelName);

		Level_PVP level = LevelObject<Level_PVP>(l => l.m_timeLimit = timeLimit);
		Spawner first = AreaSpawner(10f), second = AreaSpawner(40f);
		SceneObject<PVPSpawnerManager>("Areas", m => m.m_areas = new[]
		{
			new PVPSpawnerManager.Area { m_spawners = new[] { first } },
			new PVPSpawnerManager.Area { m_spawners = new[] { second } }
		});
		SceneObject<AreaDoor>("Door", d => { d.m_areaIndex = 1; d.m_radius = 5; d.transform.position = new Vector3(0f, 0f, 30f); });
		Object.Instantiate(Resources.Load("PVPDefender"), new Vector3(0f, 0f, 50f), Quaternion.identity);
		EngineHost.RunFrames(30);
		return level;
	}

	/// <summary>A spawner that waits, switched off, for its area to open.</summary>
	static Spawner AreaSpawner(float z)
	{
		return SceneObject<Spawner>("Spawner", s =>
		{
			s.m_propertyAdjust = new[] { new Spawner.PropertyAdjust { prefab = "Zombie" } };
			s.m_totality = s.m_maxAlive = 1;
			s.transform.position = new Vector3(0f, 0f, z);
			s.enabled = false;
		});
	}

	[Fact]
	public void ChallengingTheOwnBaseOpensItsAreasAndKillingTheDefenderWins()
	{
		Level_PVP level = ChallengeOwnBase(2, 60);

		// The first area opens with the level; its zombie has the base's HP, not the prefab's.
		Enemy zombie = level.Enemies.Single(e => !(e is PVPDefender));
		Assert.Equal(80f, zombie.Hp);
		Assert.Equal(7f, zombie.m_attackPower);

		// Near the door of the second area, that area's spawner starts.
		level.Player.transform.position = new Vector3(0f, 0f, 27f);
		EngineHost.RunFrames(30);
		Assert.Equal(2, level.Enemies.Count(e => !(e is PVPDefender)));

		level.Defender.TakeDamage(level.Player, 100000f, null, Vector3.zero);
		EngineHost.RunFrames(5);
		Assert.Equal(Level.GameResult.Win, level.Result);
		Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
	}

	[Fact]
	public void ALockedAreaStaysShutAndRunningOutOfTimeLoses()
	{
		Level_PVP level = ChallengeOwnBase(1, 2);

		level.Player.transform.position = new Vector3(0f, 0f, 27f);
		EngineHost.RunFrames(30);
		Assert.Single(level.Enemies, e => !(e is PVPDefender));
		Assert.Equal(Level.GameResult.Pending, level.Result);

		EngineHost.RunFrames(60);
		Assert.Equal(Level.GameResult.Lose, level.Result);
	}
}
