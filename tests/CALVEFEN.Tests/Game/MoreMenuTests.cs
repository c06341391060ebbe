using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class MoreMenuTests
{
	/// <summary>
	/// The first scene; without the network manager no connection is tried.
	/// </summary>
	static GameApp Start()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("GameApp");
		go.AddComponent<GameApp>();
		// The guide lists as the prefab's serializer gives them.
		go.AddComponent<GuideComm>().m_LstForceGuide = new System.Collections.Generic.List<ForceGuideGroup>();
		Object.Instantiate(Resources.Load("MenuUIRoot"));
		EngineHost.RunFrames(3);
		return GameApp.Instance;
	}

	static bool Shown(string panel)
	{
		return Object.FindObjectsOfType<UIPanel>().Any(p => p.name == panel);
	}

	[Fact]
	public void TheTurretPageListsTheSlotTurretsThePlayerOwnsAndStartPlaysTheLevel()
	{
		GameApp app = Start();
		app.Profile.Items.Add(app.ItemTypeManager.GetItemType(2001).CreateItem(1));
		app.Profile.TurretSelect[0] = 2001;
		// A slot naming a turret the player does not hold stays empty.
		app.Profile.TurretSelect[1] = 2002;
		app.Profile.currentLevelId = 101;
		ViewModel viewModel = app.GetViewModel();
		viewModel.GetMenu<TurretsSelMenu>().Show(viewModel.GetMenu<MissionMenu_Level>());

		Assert.True(Shown("Panel-TurretSelect"));
		EZData.Collection<TurretUIItem> slots = viewModel.Context.turretsSelMenu.TurretUIList;
		Assert.True(slots.GetItem(0).HasBuy);
		Assert.Equal("CannonTower", slots.GetItem(0).Name);
		Assert.False(slots.GetItem(1).HasBuy);

		viewModel.Context.turretsSelMenu.OnBtnStart();
		EngineHost.RunFrame();
		Assert.Equal("Level1_1", EngineHost.LoadedLevelName);
		Assert.Equal(PlayerProfile.GameMode.Normal, app.Profile.gameMode);
	}

	[Fact]
	public void TheServersRankRewardPopsOnTheMainMenuAndTheLoginGiftOnTheNextMenu()
	{
		GameApp app = Start();
		new MsgPVPRecord().Process(new MessageData { usMsgAction = 2, bytes = new byte[0] });
		new MsgLoginGift().Process(new MessageData { usMsgAction = 1, bytes = new byte[0] });

		// Back from the store the main menu pops the rank reward; one pop per menu scene.
		MainMenu mainMenu = app.GetViewModel().GetMenu<MainMenu>();
		mainMenu.OnBtnStore();
		app.GetViewModel().GetMenu<StoreMenu>().Back();
		Assert.True(Shown("Panel-RankReward"));
		Assert.False(Shown("Panel-LoginGift"));
		Assert.True(app.GetViewModel().IsNeedPopMenu());

		app.LoadMainMenu<MainMenu>();
		EngineHost.RunFrames(3);
		Assert.True(Shown("Panel-LoginGift"));
		Assert.False(app.GetViewModel().IsNeedPopMenu());
	}

	[Fact]
	public void AServerGuideStepAtTheWeaponUpgradeLeadsTheMainMenuIntoTheWarehouseGuide()
	{
		GameApp app = Start();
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
