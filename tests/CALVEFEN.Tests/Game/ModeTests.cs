using System.Linq;
using System.Threading;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class ModeTests
{
	/// <summary>Kills each zombie of the current round as it comes up, until the round is over.</summary>
	static void KillTheRound(Level level, RoundSpawnerManager rounds)
	{
		int round = rounds.CurrentRoundIndex;
		for (int i = 0; i < 2000 && rounds.CurrentRoundIndex == round; i++)
		{
			foreach (Enemy zombie in level.Enemies.Where(e => !e.IsDied).ToList())
			{
				zombie.TakeDamage(level.Player, 1000f, null, zombie.transform.position);
			}
			EngineHost.RunFrame();
		}
	}

	[Fact]
	public void WaveMode_ARoundStartsAfterItsCountdownAndKillingItsZombiesEndsItWithItsReward()
	{
		Thread server = StartServer();
		// The server's record holds the M4; a Pistol is bought first.
		StartLevel(103, () => GameApp.Instance.UserLogin, BuyThePistol);
		PlayerProfile profile = GameApp.Instance.Profile;
		// The start of a wave level plays the wave list of its ID.
		Assert.Equal(103, profile.CurrentWaveID);
		Level_Round level = LevelObject<Level_Round>(l => l.m_refFinishTime = 300);
		GameObject spawners = new GameObject("Spawners");
		new GameObject("Spawner1").transform.parent = spawners.transform;
		RoundSpawnerManager rounds = new GameObject("RoundSpawnerManager").AddComponent<RoundSpawnerManager>();
		RoundUI ui = level.ViewModelEx.Context.roundUI;
		Assert.Equal(3, ui.MaxRound);

		// Level1_3's plan: three rounds, the first after a 5 s countdown, five zombies at up to three at once.
		EngineHost.RunFrames(30);
		Assert.True(ui.VisiableCount);
		Assert.Equal(1, ui.CurRound);
		Assert.InRange(ui.WaitTime, 3, 4);
		Assert.Empty(level.Enemies);
		// The weapon menu comes with the first countdown (the list changes weapons before round 1): a row
		// chosen and the menu's button draw that weapon and close it.
		WaveChangeWeaponUi change = level.ViewModelEx.Context.wavechangeweaponMenu;
		Assert.True(GameUIAPI.GetRootPanel("Panel-ChangeWeapon").activeSelf);
		Assert.Equal(new[] { "M4", "Pistol" }, new[] { change.ItemList.GetItem(0).Name, change.ItemList.GetItem(1).Name });
		change.ItemList.GetItem(1).OnChange();
		// Once the M4 is drawn (1 s).
		EngineHost.RunFrames(30);
		change.OnBtnChange();
		Assert.False(GameUIAPI.GetRootPanel("Panel-ChangeWeapon").activeSelf);
		EngineHost.RunFrames(120);
		Assert.Equal("Pistol", level.Player.m_gunView.CurrentWeapon.WeaponName);
		Assert.Equal(RoundSpawnerManager.RoundProcess.Doing, rounds.PorcessType);
		Assert.Equal(5, level.RemainderEnemies);
		Assert.NotEmpty(level.Enemies);

		// The round's five zombies, each killed as it comes up; the first round has no reward.
		KillTheRound(level, rounds);
		Assert.Equal(2, rounds.CurrentRoundIndex);
		Assert.Equal(1, profile.CurrentWaveProcess);
		Assert.Equal(Level.GameResult.Pending, level.Result);
		// The victory text for 2 s, then the next round's countdown.
		EngineHost.RunFrames(90);
		Assert.True(ui.VisiableCount);
		Assert.Equal(2, ui.CurRound);
		Assert.Equal(RoundSpawnerManager.RoundProcess.PreStart, rounds.PorcessType);
		Assert.Equal(0, level.ViewModelEx.Context.waveGiftMenu.WaveGift.Count);

		// The second round's reward (WaveLevelList's 50 money), granted by the server; its money icon shows.
		KillTheRound(level, rounds);
		Assert.Equal(2, profile.CurrentWaveProcess);
		WaveGiftInGameUi gift = level.ViewModelEx.Context.waveGiftMenu;
		RunFramesUntil(() => gift.WaveGift.Count > 0);
		Assert.Equal("Money128", gift.WaveGift.GetItem(0).GiftImage);
		Assert.Equal(50, gift.WaveGift.GetItem(0).GiftCount);
		Assert.Equal("Reward for wave 2", gift.GiftText);
		Assert.True(GameUIAPI.GetRootPanel("Panel-WaveGiftinGame").activeSelf);
		// The 600 money less the Pistol's 500.
		Assert.Equal(150, profile.Money);
		DataNetworkManager.Instance.Disconnect();
		Assert.True(server.Join(5000));
	}

	[Fact]
	public void TimeLimitedDefense_HoldingOutUntilTheTimeRunsOutWins()
	{
		// Offline the button is pressed before any frame runs.
		StartLevel(107, () => true);
		Level_DefenseTimeLimited level = LevelObject<Level_DefenseTimeLimited>(l => l.m_timeLimit = 3);
		SceneObject<Target>("Target", t => t.m_maxHp = 100);
		SceneObject<Spawner>("Spawner", s =>
		{
			s.m_propertyAdjust = new[] { new Spawner.PropertyAdjust { prefab = "Zombie" } };
			s.m_totality = s.m_maxAlive = 1;
			s.transform.position = new Vector3(0f, 0f, 30f);
		});
		EngineHost.RunFrames(60);
		Assert.Equal(Level.GameResult.Pending, level.Result);
		Assert.InRange(level.GameTime, 0.5f, 1.5f);

		EngineHost.RunFrames(40);

		Assert.Equal(Level.GameResult.Win, level.Result);
		EngineHost.RunFrames(3);
		Assert.True(GameApp.Instance.GetViewModel().GetMenu<LevelScoreMenu>().IsShow);
	}
}
