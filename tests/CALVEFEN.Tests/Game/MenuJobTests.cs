/*
 * Exercises menu pages of a signed-in or offline game: the achievement list and its reward claim,
 * and the PVP page's rank, record and tower panels with a paid, sped-up tower upgrade. It also
 * covers the message dialog and reconnection with no server. Each test starts the game with
 * StartSignedIn, StartOffline or StartGame. It then calls the pages' button handlers directly.
 * Answers to the game's requests arrive over later frames, so the tests wait on them with
 * RunFramesUntil.
 */
using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class MenuJobTests
{
	/// <summary>
	/// FindObjectsOfType returns only active objects, so a hidden panel counts as not shown.
	/// </summary>
	static bool Shown(string panel)
	{
		return Object.FindObjectsOfType<UIPanel>().Any(p => p.name == panel);
	}

	[Fact]
	public void TheAchievementPageListsTheGroupsAndAClaimedRewardIsCreditedAndMovesTheRowOn()
	{
		GameApp app = StartSignedIn();
		// Two zombies with one shot, as the game reports the group's progress.
		app.Profile.GetAchievementInfoByGourpIndex(1).SendValue(2);

		// As MainMenu opens its other pages.
		ViewModel viewModel = app.GetViewModel();
		MainMenu mainMenu = viewModel.GetMenu<MainMenu>();
		mainMenu.Hide();
		// The main menu is hidden first and handed to Show as the page the achievements were
		// opened from.
		viewModel.GetMenu<AchievementMenu>().Show(mainMenu);

		Assert.True(Shown("Panel-Achievement"));
		EZData.Collection<AchievementInfo> rows = viewModel.Context.achievementMenu.Achievement;
		AchievementInfo row = rows.GetItem(0);
		// The claimable group 1 sorts ahead of groups 0 and 2.
		Assert.Equal(new[] { 1, 0, 2 }, new[] { row.GroupIndex, rows.GetItem(1).GroupIndex, rows.GetItem(2).GroupIndex });
		Assert.Equal("Kill 2 zombies with one shot", row.Desctipt);
		Assert.Equal(2, row.CurrentCount);
		Assert.Equal("100", row.RewardMoney);
		Assert.True(row.GetBtnShow);
		Assert.False(rows.GetItem(1).GetBtnShow);

		// The row's claim button.
		row.OnBtnGetReward();
		// The claim is answered over frames. Once group 0 is first again, group 1 has moved to the
		// second row, now on its next step and not yet claimable.
		RunFramesUntil(() => rows.GetItem(0).GroupIndex == 0);

		// 700 is the money once the row's 100 is credited.
		Assert.Equal(700, app.Profile.Money);
		AchievementInfo advanced = rows.GetItem(1);
		Assert.Equal("Kill 4 zombies with one shot", advanced.Desctipt);
		Assert.Equal(1, advanced.CurrentIndex);
		Assert.False(advanced.GetBtnShow);

		// Claimed again, the reward the row has moved past is refused.
		bool? granted = null;
		// Asks again for group 1's reward at index 0, which the row has moved past; the callback's
		// false is the refusal and the money stays put.
		new MsgAchievement().SendGetReward(1, 0, result => granted = result);
		RunFramesUntil(() => granted != null);
		Assert.False(granted);
		Assert.Equal(700, app.Profile.Money);
	}

	[Fact]
	public void ThePVPPageListsTheServersRanksAndRecordsAndABaseTowerUpgradeIsPaidTimedAndSpedUp()
	{
		PlayerProfile profile = StartSignedIn().Profile;
		ViewModel viewModel = ViewModel.Instance;
		viewModel.GetMenu<PVPModeMenu>().Show(null);
		PVPModeContext ui = viewModel.Context.pvpModeMenu;

		Assert.True(Shown("Panel-PVPMode"));
		// The signed-in profile gives base level 1, rank 3 and 5 tickets.
		Assert.Equal(1, ui.BaseLevel);
		Assert.Equal(3, ui.Rank);
		Assert.Equal("5", ui.Ticket);
		ui.OnBtnCheckRank();
		PVPRankInfo first = ui.RankPanel.RankList.GetItem(0);
		Assert.Equal(("Hunter", 1, 980), (first.Name, first.Rank, first.Score));
		Assert.Equal(3, ui.RankPanel.Rank);
		// Only the first three rank rows are visible.
		Assert.True(ui.RankPanel.RankList.GetItem(2).Visible);
		Assert.False(ui.RankPanel.RankList.GetItem(3).Visible);
		ui.OnBtnCheckRecord();
		PVPRecordInfo record = ui.RecordPanel.RecordList.GetItem(0);
		Assert.Equal(("Hunter", 80, "Your walls held."), (record.Name, record.Reward, record.Message));
		Assert.False(record.Gated);
		Assert.False(ui.RecordPanel.RecordList.GetItem(1).Visible);

		// The base's level unlocks the Cannon Tower, at level 1.
		ui.OnBtnCheckTower();
		PVPTowerItem tower = ui.TowerPanel.TowerList.GetItem(0);
		Assert.Equal("Cannon Tower", tower.Name);
		Assert.Equal(1, tower.Level);
		tower.Detail();
		TowerDetail detail = ui.TowerPanel.TowerDetail;
		detail.Upgrade();
		Assert.True(Shown("Panel-PVPTowerUpgrade"));
		ui.OnBtnConfirmUpgradeTower();
		// Confirming pays for the upgrade, leaving 500, and starts its timer; the speed-up button
		// appears once the answer lands.
		RunFramesUntil(() => detail.SpeedUpVisible);
		Assert.Equal(500, profile.Money);
		Assert.NotNull(profile.pvpInfo.GetTower("CannonTower").UpgradeTime);
		Assert.True(detail.SpeedUpVisible);

		// Ten minutes left cost one coin.
		detail.SpeedUp();
		// Speeding up finishes the upgrade, leaving 11 coins, and brings up the end-of-upgrade
		// panel.
		RunFramesUntil(() => tower.Level == 2);
		Assert.Equal(11, profile.Coins);
		Assert.Equal(2, profile.pvpInfo.GetTower("CannonTower").Level);
		Assert.True(detail.UpgradeVisible);
		Assert.True(Shown("Panel-PVPEndUpgrade"));
	}

	[Fact]
	public void ATowerUpgradeWithoutEnoughMoneyOrCoinsIsRefused()
	{
		// An offline profile is set up by hand with a Cannon Tower entry, 50 money and no coins,
		// too little to pay for the upgrade.
		PlayerProfile profile = StartOffline().Profile;
		profile.pvpInfo.BaseLevel = 1;
		profile.pvpInfo.Towers["CannonTower"] = new PlayerProfile.PVPInfo.Tower(0, 1);
		profile.Money = 50;
		profile.Coins = 0;
		PVPModeContext ui = ViewModel.Instance.Context.pvpModeMenu;
		ViewModel.Instance.GetMenu<PVPModeMenu>().Show(null);
		ui.OnBtnCheckTower();
		ui.TowerPanel.TowerList.GetItem(0).Detail();

		// The refusal shows the not-enough panel, takes no money and sets no upgrade timer.
		ui.OnBtnConfirmUpgradeTower();

		Assert.True(Shown("Panel-NotEnoughCoin"));
		Assert.Equal(50, profile.Money);
		Assert.Null(profile.pvpInfo.GetTower("CannonTower").UpgradeTime);
	}

	[Fact]
	public void TheMessageDialogShowsItsTextAndTitleAndOkClosesIt()
	{
		StartOffline();
		bool confirmed = false;

		MessageMenu.Show("Saved.", () => confirmed = true, "NOTICE");
		// One frame lets the dialog come up before its labels are read.
		EngineHost.RunFrame();

		MessageMenu dialog = MessageMenu.Instance;
		Assert.True(dialog.gameObject.activeSelf);
		Assert.Equal("Saved.", dialog.m_label.text);
		Assert.Equal("NOTICE", dialog.m_labelTitle.text);
		// OnConfirm hides the dialog and runs the callback passed to Show.
		dialog.OnConfirm();
		Assert.False(dialog.gameObject.activeSelf);
		Assert.True(confirmed);
	}

	[Fact]
	public void WithNoServerTheThirdFailedAttemptBeforeLoginStopsReconnectingAndShowsTheTimeOut()
	{
		GameApp app = StartGame();
		DataNetworkManager network = DataNetworkManager.Instance;
		// At one second a frame, the waits between connection attempts pass in a few frames. The
		// finally block restores 1/30 s for the tests that follow.
		EngineHost.FrameTime = 1f;
		try
		{
			RunFramesUntil(() => !network.AutoConnect);
			Assert.False(network.AutoConnect);
			// One more frame after reconnecting stops brings up the time-out message.
			EngineHost.RunFrame();
			Assert.True(MessageMenu.Instance.gameObject.activeSelf);
			Assert.Equal(app.LocalizationEx["Confirm.ConnectTimeOut"], MessageMenu.Instance.m_label.text);
			MessageMenu.Instance.OnConfirm();
		}
		finally
		{
			EngineHost.FrameTime = 1f / 30f;
		}
	}
}
