using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class MoreMenuTests
{
	static bool Shown(string panel)
	{
		return Object.FindObjectsOfType<UIPanel>().Any(p => p.name == panel);
	}

	[Fact]
	public void TheRankRewardAndTheLoginGiftPopOnTheMainMenuOneAfterTheOther()
	{
		GameApp app = StartOffline();
		new MsgPVPRecord().Process(new MessageData { usMsgAction = 2, bytes = new byte[0] });
		new MsgLoginGift().Process(new MessageData { usMsgAction = 1, bytes = new byte[0] });
		GameUIRoot ui = app.GetViewModel().Context;

		// Back from the store the main menu pops the rank reward first.
		ui.mainMenu.OnBtnStore();
		ui.storeMenu.OnBtnBack();
		Assert.True(Shown("Panel-RankReward"));
		Assert.False(Shown("Panel-LoginGift"));

		ui.RankRewardMenu.OnBtnClose();
		Assert.False(Shown("Panel-RankReward"));
		Assert.True(Shown("Panel-LoginGift"));
		ui.LoginGiftMenu.OnBtnClose();
		Assert.False(Shown("Panel-LoginGift"));
		Assert.False(app.GetViewModel().IsNeedPopMenu());
	}

	[Fact]
	public void TheMainMenuEntriesShowAtTheirLevelsOpenTheirPagesAndBackReturns()
	{
		GameApp app = StartOffline();
		MainContext main = app.GetViewModel().Context.mainMenu;
		GameUIRoot ui = app.GetViewModel().Context;
		EngineHost.RunFrame();
		Assert.True(main.MallVisible);
		Assert.False(main.MissionVisible || main.AwardVisible || main.LotteryVisible || main.XMODEVisible || main.PVPVisible);

		// NewUserGuideLevel: the stages at level 1, the achievements at 3, the lottery at 5, the waves at 8, PVP at 10.
		app.Profile.Level = 3;
		EngineHost.RunFrame();
		Assert.True(main.MissionVisible && main.AwardVisible);
		Assert.False(main.LotteryVisible || main.XMODEVisible || main.PVPVisible);
		// A locked entry tells the level it opens at and stays on the main menu.
		main.OnBtnPVP();
		EngineHost.RunFrame();
		Assert.Equal("PVP opens at level 10", MessageMenu.Instance.m_label.text);
		Assert.True(Shown("Panel-Mainmenu"));
		Assert.False(Shown("Panel-PVPMode"));
		MessageMenu.Instance.OnConfirm();
		app.Profile.Level = 10;
		EngineHost.RunFrame();
		Assert.True(main.LotteryVisible && main.XMODEVisible && main.PVPVisible);

		var entries = new (System.Action open, string panel, System.Action back)[]
		{
			(main.OnBtnMission, "Panel-Stages", ui.stageMenu.OnBtnBack),
			(main.OnBtnAward, "Panel-Achievement", ui.achievementMenu.OnBtnBack),
			(main.OnBtnXMODE, "Panel-WaveMode", ui.wavemodeMenu.OnBtnBack),
			(main.OnBtnPVP, "Panel-PVPMode", ui.pvpModeMenu.OnBtnBack),
		};
		foreach (var entry in entries)
		{
			entry.open();
			Assert.True(Shown(entry.panel));
			Assert.False(Shown("Panel-Mainmenu"));
			entry.back();
			Assert.False(Shown(entry.panel));
			Assert.True(Shown("Panel-Mainmenu"));
		}
		// An entry whose panel has been opened flashes no more.
		EngineHost.RunFrame();
		Assert.False(main.MissionVisible || main.AwardVisible || main.XMODEVisible || main.PVPVisible);
	}

	[Fact]
	public void APageOpenedTheFirstTimeShowsItsTutorialPagesAndTheSecondTimeNone()
	{
		GameApp app = StartOffline();
		GameUIRoot ui = app.GetViewModel().Context;
		TutorialContext tutorial = ui.tutorialMenu;

		ui.mainMenu.OnBtnStore();
		Assert.True(Shown("Panel-tutorial"));
		Assert.True(app.InTutorial);
		Assert.Equal("Weapons, turrets and props are bought here with money or coins.", tutorial.Desctipt);
		// A tap within a second of the last is not taken; the next page follows, and the last closes the panel.
		tutorial.NextStep();
		Assert.Equal("Weapons, turrets and props are bought here with money or coins.", tutorial.Desctipt);
		System.Threading.Thread.Sleep(1100);
		tutorial.NextStep();
		Assert.Equal("Pick the number of props before buying them.", tutorial.Desctipt);
		System.Threading.Thread.Sleep(1100);
		tutorial.NextStep();
		Assert.False(Shown("Panel-tutorial"));
		Assert.False(app.InTutorial);
		Assert.Contains("Panel-Store", app.Profile.OpenPanels);

		ui.storeMenu.OnBtnBack();
		ui.mainMenu.OnBtnStore();
		Assert.True(Shown("Panel-Store"));
		Assert.False(Shown("Panel-tutorial"));
	}

	[Fact]
	public void AStageIsPickedTwoTurretsGoOnTheBarAfterASlotIsBoughtAndStartPlaysTheLevel()
	{
		GameApp app = StartSignedIn();
		PlayerProfile profile = app.Profile;
		profile.Items.Add(app.ItemTypeManager.GetItemType(2001).CreateItem(1));
		profile.Items.Add(app.ItemTypeManager.GetItemType(2002).CreateItem(1));
		// The server's record of the second level: two of its three stars.
		profile.currentLevelId = 102;
		profile.CurrentChapter.GetRecord(102).StarFlag = 3;
		GameUIRoot ui = app.GetViewModel().Context;

		ui.mainMenu.OnBtnMission();
		EZData.Collection<ItemInfo> levels = ui.stageMenu.Levels;
		Assert.Equal(9, levels.Count);
		Assert.Equal("Level1_2", levels.GetItem(1).Name);
		Assert.Equal(2f / 3f, levels.GetItem(1).Rank);
		levels.SelectItem(0);
		Assert.Equal(101, profile.currentLevelId);
		Assert.Equal(new[] { "Panel-Background", "Panel-Prepare", "Panel-TurretSelect", "Panel-playerinfo" }, LevelScene.ShownPanels());

		// One slot is open: the first turret takes it, the second finds none.
		TurretsSelContext turrets = ui.turretsSelMenu;
		Assert.True(turrets.TurretUIList.GetItem(0).Enabled);
		Assert.False(turrets.TurretUIList.GetItem(1).Enabled);
		turrets.Inventory.SelectItem(0);
		turrets.Inventory.SelectItem(1);
		Assert.Equal(new[] { 2001, 0, 0, 0, 0 }, profile.TurretSelect);
		Assert.True(turrets.Inventory.GetItem(0).Checked);

		// A locked slot without the money is refused before anything is sent.
		profile.Money = profile.Coins = 0;
		turrets.TurretUIList.SelectItem(1);
		Assert.True(Shown("Panel-NotEnoughCoin"));
		Assert.False(Shown("Panel-UnlockSlotCheck"));
		// With the server's 600 money and 12 coins, the server takes the slot's 500.
		profile.Money = 600;
		profile.Coins = 12;
		turrets.TurretUIList.SelectItem(1);
		Assert.True(Shown("Panel-UnlockSlotCheck"));
		turrets.OnBtnConfirmUnlock();
		RunFramesUntil(() => turrets.TurretUIList.GetItem(1).Enabled);
		Assert.Equal(2, profile.TurretSlotCount);
		Assert.Equal(100, profile.Money);
		turrets.Inventory.SelectItem(1);
		Assert.Equal("IceRingTower", turrets.TurretUIList.GetItem(1).Name);

		ui.prepareMenu.OnBtnStart();
		EngineHost.RunFrame();
		Assert.Equal("Level1_1", EngineHost.LoadedLevelName);
		Assert.Equal(new[] { 2001, 2002, 0, 0, 0 }, profile.TurretSelect);
	}

	[Fact]
	public void ThePVPPrepareShowsTheMatchedPlayerAndStartFightsTheirBase()
	{
		GameApp app = StartSignedIn();
		GameUIRoot ui = app.GetViewModel().Context;
		ui.mainMenu.OnBtnPVP();

		// The server matches the first other player of its rank list and gives them a base.
		ui.pvpModeMenu.OnBtnPrepareMenu();
		Assert.False(Shown("Panel-PVPPrepare"));
		RunFramesUntil(() => Shown("Panel-PVPPrepare"));
		Assert.Equal("Hunter", ui.pvpPrepareMenu.Name);
		Assert.Equal(3, ui.pvpPrepareMenu.Level);
		ui.pvpPrepareMenu.OnBtnStart();
		EngineHost.RunFrame();
		Assert.Equal(app.m_pvpScene, EngineHost.LoadedLevelName);
		Assert.Equal(PlayerProfile.GameMode.PVPMode, app.Profile.gameMode);
		PlayerProfile.PVPInfo defender = app.Profile.pvpDefanderInfo;
		Assert.NotSame(app.Profile.pvpInfo, defender);
		Assert.Equal(2, defender.OpenAreaNum);
		Assert.Equal(1, defender.GetZombie("Zombie").Level);
	}

	[Fact]
	public void AServerGuideStepAtTheWeaponUpgradeLeadsTheMainMenuIntoTheWarehouseGuide()
	{
		GameApp app = StartOffline();
		// A new player's role data with the guide at the weapon-upgrade start.
		app.Profile.ID = 4242;
		app.Profile.ForceGuideStep = (int)GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN;
		EngineHost.RunFrame();
		GuideComm guide = GuideComm.Instance;
		MainMenu mainMenu = app.GetViewModel().GetMenu<MainMenu>();
		Assert.True(mainMenu.BForceGuideProcess);
		// Back on the main menu its pop-ups run the forced guide.
		mainMenu.Hide();
		mainMenu.Show(null);

		mainMenu.OnBtnWarehouse();
		// The warehouse's first-open tutorial comes first; its last page hands on to the guide.
		Assert.True(app.InTutorial);
		Assert.Equal((int)GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN, guide.ForStep);
		System.Threading.Thread.Sleep(1100);
		app.GetViewModel().Context.tutorialMenu.NextStep();

		Assert.False(app.InTutorial);
		Assert.True(Shown("Panel-Warehouse"));
		Assert.Equal((int)GUIDE_FORCE_STEP.UPGRADE_WEAPON, guide.ForStep);
		Assert.False(mainMenu.BForceGuideProcess);
	}

	[Fact]
	public void TheGyroSliderInALevelKeepsItsValueUnlessTheGyroIsOn()
	{
		Level level = PlayLevel();
		PlayerProfile profile = GameApp.Instance.Profile;
		// The level scene's helper object, which the settings' gyro slider calls.
		LevelHelp help = new GameObject("LevelHelp").AddComponent<LevelHelp>();
		UISlider slider = new GameObject("Slider-Gyro").AddComponent<UISlider>();
		slider.onChange.Add(new EventDelegate(help, "OnGyroChange"));

		slider.value = 0.4f;
		Assert.Equal(0.4f, profile.GyroValue);
		Assert.Equal(0.4f, level.ViewModelEx.Context.configUI.GyroValue);

		// With the gyro on, moving the slider turns it off and shows the kept value.
		profile.OpenGyro = true;
		slider.value = 0.9f;
		Assert.False(profile.OpenGyro);
		Assert.Equal(0.4f, profile.GyroValue);
		EngineHost.RunFrame();
		Assert.Equal(0.4f, level.ViewModelEx.Context.configUI.GyroValue);
	}
}
