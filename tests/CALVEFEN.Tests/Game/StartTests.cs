/*
 * Each test boots the first scene with StartGame and checks what it produced: the loaded profile
 * and level data, the view model's menus, the panel names ShownPanels reports, a logged error
 * echoed as a crash event in printed output, and a restart state sending the game back to the
 * level menu.
 */
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class StartTests
{
	[Fact]
	public void TheFirstSceneLoadsTheGameAndShowsTheMainPanels()
	{
		GameApp app = StartGame();

		Assert.NotNull(app.Profile);
		Assert.Equal(LevelMode.Defense, app.LevelList.FindLevel(101).Mode);
		Assert.NotNull(app.GuideLevel);
		Assert.Equal("CannonTower", app.PVPConfig.TowersConfig[0].Name);

		ViewModel viewModel = app.GetViewModel();
		Assert.NotNull(viewModel.GetMenu<MainMenu>());
		Assert.NotNull(viewModel.GetMenu<StoreMenu>());
		Assert.NotNull(viewModel.GetMenuByType(typeof(WarehouseMenu)));

		Assert.Equal(new[] { "Panel-Background", "Panel-Mainmenu", "Panel-playerinfo" }, ShownPanels());
	}

	[Fact]
	public void AnErrorTheGameLogsReportsTheCrashEvent()
	{
		StartGame();

		string printed = Printed(() => Debuger.LogError("The level list has no level 999"));

		Assert.Contains("Umeng Event(E_GAMEAPP_EXCEPTION, Tag=unity global catch, Error=The level list has no level 999", printed);
	}

	[Fact]
	public void RestartingALevelReturnsToTheMenuWithThePreparePanels()
	{
		GameApp app = StartGame();

		// As Level.Restart leaves a level.
		app.LoadMainMenu<MissionMenu_Level>();
		// The app consumes this state within the next frames, showing the level menu's prepare
		// panels and resetting the state to eNone.
		app.LastState = GameApp.LastGameState.eRestart;
		EngineHost.RunFrames(3);

		Assert.True(app.GetViewModel().GetMenu<MissionMenu_Level>().IsShow);
		Assert.Equal(new[] { "Panel-Background", "Panel-Prepare", "Panel-UnlockSlotCheck", "Panel-playerinfo" }, ShownPanels());
		Assert.Equal(GameApp.LastGameState.eNone, app.LastState);
		// Going back to the menu must not leave a second view model behind.
		Assert.Single(Object.FindObjectsOfType<ViewModel>());
	}
}
