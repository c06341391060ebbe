/*
 * Plays levels of several kinds started from the menu and checks what wins or loses each one. Each
 * test starts a level through LevelScene.StartLevel, which resets the engine host and runs the
 * first scene. It then builds route points and spawners with SceneObject, so their fields are set
 * before they wake, steps frames with EngineHost and reads the level's Result. Spawned and Kill
 * cover the shared steps of waiting for an enemy of a prefab and dealing it lethal damage.
 * CruiseLevel builds a route whose length decides whether a zombie finishes it before it is
 * killed.
 */
using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class LevelKindTests
{
	/// <summary>
	/// Builds a Spawner for one prefab with its fields set while its object is inactive, so they
	/// are in place when it wakes; m_maxAlive is 1 for every spawner built here.
	/// </summary>
	static Spawner SpawnerOf(string prefab, int totality, Vector3 position, WayPoint start = null)
	{
		return SceneObject<Spawner>("Spawner", s =>
		{
			s.m_propertyAdjust = new[] { new Spawner.PropertyAdjust { prefab = prefab } };
			s.m_totality = totality;
			s.m_maxAlive = 1;
			s.m_spawnRadio = 0f;
			s.m_startWayPoint = start;
			s.transform.position = position;
		});
	}

	/// <summary>Level 102 (protection): an Npc spawned at the start of a two-point route.</summary>
	static Level_Protection EscortLevel()
	{
		Level_Protection level = StartLevel<Level_Protection>(102, l => l.m_refFinishTime = 300);
		// The end point is built before the start point so the start can link to it through
		// m_next; the route runs 6 units along z from the spawner at the origin.
		NpcWayPoint end = SceneObject<NpcWayPoint>("End", w => { w.m_spawners = new Spawner[0]; w.transform.position = new Vector3(0f, 0f, 6f); });
		WayPoint start = SceneObject<WayPoint>("Start", w => w.m_next = end);
		SpawnerOf("Npc", 1, Vector3.zero, start);
		// Ten frames give the spawner time to put out its one Npc before a test looks for it.
		EngineHost.RunFrames(10);
		return level;
	}

	[Fact]
	public void Protection_ATimedTalkPausesTheEscortAndTheNpcReachingTheEndWinsAndItsDeathLoses()
	{
		Level_Protection level = null;
		// Level1_2's talk a second in: the level pauses under its dialogue until it is tapped through.
		string printed = Printed(() =>
		{
			level = EscortLevel();
			// RunFramesUntil gives up after 500 frames even if the level never pauses, which
			// leaves the assertions below to fail.
			RunFramesUntil(() => level.PAUSE);
		});
		Assert.DoesNotContain("global catch", printed);
		Assert.Contains("Panel-Talk", ShownPanels());
		Assert.Equal("Keep the recruit alive until he reaches the end.", level.ViewModelEx.Context.talkUI.Content);
		level.ViewModelEx.Context.talkUI.OnHandle();
		EngineHost.RunFrames(2);
		Assert.False(level.PAUSE);
		// Single throws unless exactly one Npc exists, so the escort spawner must have made only
		// one.
		Npc npc = Object.FindObjectsOfType<Npc>().Single();
		EngineHost.RunFrames(60);
		// Sixty frames after the pause ends are expected to carry the Npc the 6 units to the end
		// point.
		Assert.True(npc.Arrived);
		Assert.Equal(Level.GameResult.Pending, level.Result);
		// The result is given some 3 s after the last Npc arrives.
		EngineHost.RunFrames(95);
		Assert.Equal(Level.GameResult.Win, level.Result);

		// EscortLevel starts over through StartLevel, which resets the engine host first.
		level = EscortLevel();
		npc = Object.FindObjectsOfType<Npc>().Single();
		// The Npc takes 1000 damage before its walk; the test expects it dead rather than arrived,
		// and the level lost.
		npc.TakeDamage(level.Player, 1000f, null, Vector3.zero);
		EngineHost.RunFrames(95);
		Assert.False(npc.Arrived);
		Assert.Equal(Level.GameResult.Lose, level.Result);
	}

	/// <summary>Frames until the level's first enemy of the prefab is up and has started.</summary>
	static Enemy Spawned(Level level, string prefab)
	{
		// At most 300 frames; if no enemy of the prefab appears, First below throws
		// InvalidOperationException and the test fails there.
		for (int i = 0; i < 300 && !level.Enemies.Any(e => e.PrefabName == prefab); i++)
		{
			EngineHost.RunFrame();
		}
		EngineHost.RunFrames(2);
		return level.Enemies.First(e => e.PrefabName == prefab);
	}

	static void Kill(Level level, Enemy enemy)
	{
		enemy.TakeDamage(level.Player, 100000f, null, enemy.transform.position);
		// Tests read Result right after Kill, so these frames are where the level handles the
		// death.
		EngineHost.RunFrames(3);
	}

	[Fact]
	public void Boss_KillingTheBossWinsWhileOtherSpawnersStillRun()
	{
		Level_Boss level = StartLevel<Level_Boss>(104, l => l.m_refFinishTime = 300);
		SpawnerOf("Gorilla", 1, new Vector3(0f, 0f, 20f));
		SpawnerOf("Zombie", 5, new Vector3(0f, 0f, 30f));
		Enemy boss = Spawned(level, "Gorilla");
		Kill(level, Spawned(level, "Zombie"));
		// A zombie killed while the boss lives leaves the level pending, so only the boss's death
		// decides the win.
		Assert.Equal(Level.GameResult.Pending, level.Result);

		Kill(level, boss);
		Assert.Equal(Level.GameResult.Win, level.Result);
	}

	/// <summary>A level whose zombies cruise a route of the given length, away from the player.</summary>
	static T CruiseLevel<T>(int id, float length, System.Action<T> set) where T : Level
	{
		T level = StartLevel(id, set);
		// The route runs along z at x = 20 from z = 0 to z = length, so length alone sets how far
		// a zombie must walk; the spawner itself stays at the origin.
		WayPoint end = SceneObject<WayPoint>("End", w => w.transform.position = new Vector3(20f, 0f, length));
		WayPoint start = SceneObject<WayPoint>("Start", w => { w.m_next = end; w.transform.position = new Vector3(20f, 0f, 0f); });
		SpawnerOf("Zombie", 3, Vector3.zero, start);
		return level;
	}

	[Fact]
	public void KillSpecial_KillingTheRequiredEnemyWinsAndItsFinishedCruiseCostsTime()
	{
		Level_KillSpecial level = CruiseLevel<Level_KillSpecial>(105, 40f, l =>
		{
			l.m_timeLimit = 60;
			l.m_requiredEnemies = new[] { new Level_KillSpecial.EnemyRequirement { Name = "Zombie", Count = 1, TimePunishment = 30 } };
		});
		Kill(level, Spawned(level, "Zombie"));
		Assert.Equal(Level.GameResult.Win, level.Result);

		// On a short route the zombie gets through: 30 s of the 40 s limit are lost and the time runs out.
		level = CruiseLevel<Level_KillSpecial>(105, 2f, l =>
		{
			l.m_timeLimit = 40;
			l.m_requiredEnemies = new[] { new Level_KillSpecial.EnemyRequirement { Name = "Zombie", Count = 1, TimePunishment = 30 } };
		});
		Spawned(level, "Zombie");
		EngineHost.RunFrames(300);
		Assert.Equal(Level.GameResult.Lose, level.Result);
		// UsedTime under 20 shows the level lost on the limit cut to 10 s (40 − 30), not on the
		// full 40 s.
		Assert.True(level.UsedTime < 20f);
	}

	[Fact]
	public void KillSpecialEx_KillingTheRequiredEnemyWinsAndItsFinishedCruiseLoses()
	{
		Level_KillSpecialEx level = CruiseLevel<Level_KillSpecialEx>(106, 40f, l =>
		{
			l.m_refFinishTime = 300;
			l.m_requiredEnemies = new[] { new Level_KillSpecialEx.EnemyRequirement { Name = "Zombie", Count = 1 } };
		});
		Kill(level, Spawned(level, "Zombie"));
		Assert.Equal(Level.GameResult.Win, level.Result);

		level = CruiseLevel<Level_KillSpecialEx>(106, 2f, l =>
		{
			l.m_refFinishTime = 300;
			l.m_requiredEnemies = new[] { new Level_KillSpecialEx.EnemyRequirement { Name = "Zombie", Count = 1 } };
		});
		// Unlike Level_KillSpecial no time limit is set, so the loss can only come from the zombie
		// finishing its 2-unit route.
		Spawned(level, "Zombie");
		EngineHost.RunFrames(300);
		Assert.Equal(Level.GameResult.Lose, level.Result);
	}

	[Fact]
	public void Carnage_ReachingTheRequiredKillsWins()
	{
		Level_Carnage level = StartLevel<Level_Carnage>(107, l => { l.m_timeLimit = 60; l.m_requiredEnemies = 2; });
		SpawnerOf("Zombie", 3, new Vector3(0f, 0f, 20f));
		Kill(level, Spawned(level, "Zombie"));
		// One of the two required kills leaves 2 − 1 = 1.
		Assert.Equal(1, level.RemainderEnemies);
		Assert.Equal(Level.GameResult.Pending, level.Result);

		Kill(level, Spawned(level, "Zombie"));
		Assert.Equal(Level.GameResult.Win, level.Result);
	}

	[Fact]
	public void Arcade_ABonusKillAddsTimeAndRunningOutOfTimeWins()
	{
		Level_Arcade level = StartLevel<Level_Arcade>(108, l => { l.m_timeLimit = 2; l.m_bonusEnemies = new[] { "Zombie" }; });
		SpawnerOf("Zombie", 1, new Vector3(0f, 0f, 20f));
		Kill(level, Spawned(level, "Zombie"));
		// The zombie's award time, 2 s, is added to the limit.
		EngineHost.RunFrames(75);
		Assert.Equal(Level.GameResult.Pending, level.Result);
		// In this kind running out of the extended limit is a win, not a loss.
		EngineHost.RunFrames(60);
		Assert.Equal(Level.GameResult.Win, level.Result);
	}

	[Fact]
	public void ZombieRun_ClearingTheSpawnersWinsAndAZombieGettingThroughLoses()
	{
		Level_ZombieRun level = CruiseLevel<Level_ZombieRun>(109, 2f, l => { l.m_refFinishTime = 300; l.m_ZombieRunAllowedNum = 1; });
		Spawned(level, "Zombie");
		EngineHost.RunFrames(300);
		// With m_ZombieRunAllowedNum at 1, the one zombie that gets through is expected to use up
		// every heart.
		Assert.Equal(0, level.RemainderHeart);
		Assert.Equal(Level.GameResult.Lose, level.Result);

		// The second run has no route; its spawner's only zombie is killed, which clears the
		// spawners.
		level = StartLevel<Level_ZombieRun>(109, l => { l.m_refFinishTime = 300; l.m_ZombieRunAllowedNum = 1; });
		SpawnerOf("Zombie", 1, new Vector3(0f, 0f, 20f));
		Kill(level, Spawned(level, "Zombie"));
		EngineHost.RunFrames(3);
		Assert.Equal(Level.GameResult.Win, level.Result);
	}
}
