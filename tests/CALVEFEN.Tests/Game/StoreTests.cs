using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class StoreTests
{
	// The first scene; with the server stand-in running first and the guest signed in when the test talks to it.
	static GameApp Start(bool server)
	{
		return server ? StartSignedIn() : StartGame();
	}

	static bool Shown(string panel)
	{
		return Object.FindObjectsOfType<UIPanel>().Any(p => p.name == panel);
	}

	static StoreMenu OpenStore(GameApp app)
	{
		app.GetViewModel().GetMenu<MainMenu>().OnBtnStore();
		EngineHost.RunFrames(2);
		return app.GetViewModel().GetMenu<StoreMenu>();
	}

	[Fact]
	public void TheServerChargesTheBuysThatCanBePaidWithCoinsCoveringShortMoneyAndRefusesTheRest()
	{
		GameApp app = Start(true);
		PlayerProfile profile = app.Profile;
		StoreMenu store = OpenStore(app);
		StoreContext context = app.GetViewModel().Context.storeMenu;

		Assert.True(Shown("Panel-Store"));
		Assert.Equal(new[] { "Pistol", "M4" }, Enumerable.Range(0, 2).Select(i => context.Inventory.GetItem(i).Name));
		Assert.True(context.Inventory.GetItem(1).OwnedFlag);

		// The Pistol's 500 of the 600 money.
		context.Inventory.SelectItem(0);
		Assert.Equal("Pistol", context.ItemDetail.locName);
		store.OnBtnBuy();
		Assert.True(Shown("Panel-StoreBuyCheck"));
		Assert.False(context.ReplacePayVisible);
		store.SendBuyItem();
		string success = app.LocalizationEx["Confirm.SuccessBuy"];
		RunFramesUntil(() => MessageMenu.Instance.m_label.text == success);
		Assert.Equal(success, MessageMenu.Instance.m_label.text);
		Assert.Equal(100, profile.Money);
		Assert.True(profile.Items.Has("Pistol"));
		Assert.True(context.Inventory.GetItem(0).OwnedFlag);

		// The Cannon Tower's 1000: the 100 left and 9 coins for the 900 short.
		store.OnBtnTurrets();
		store.OnBtnBuy();
		Assert.True(context.ReplacePayVisible);
		Assert.Equal(9, context.ReplacePayCoin);
		MessageMenu.Instance.OnConfirm();
		store.SendBuyItem();
		RunFramesUntil(() => MessageMenu.Instance.gameObject.activeSelf);
		Assert.True(profile.Items.Has("CannonTower"));
		Assert.Equal(0, profile.Money);
		Assert.Equal(3, profile.Coins);
		Assert.Equal(1, context.BuyState);
		store.OnBtnWeapons();
		Assert.True(context.Inventory.GetItem(0).OwnedFlag);

		// The Starter Pack's 15 coins: the store shows the shortfall, and the server refuses it too.
		store.OnBtnPackages();
		store.OnBtnBuy();
		Assert.True(Shown("Panel-NotEnoughCoin"));
		bool? bought = null;
		new MsgItemInfo().SendBuyItem(5001, 1, result => bought = result);
		RunFramesUntil(() => bought != null);
		Assert.False(bought);
		Assert.Equal(3, profile.Coins);
		Assert.False(profile.Items.Has("StarterPack"));
	}

	/// <summary>The forced guide's tip of this step and child (1-based), on the start object.</summary>
	static bool GuideTip(GameApp app, GUIDE_FORCE_STEP step, int child)
	{
		return app.transform.Find("Guide/" + step + "/" + child).gameObject.activeSelf;
	}

	[Fact]
	public void TheForcedGuideLeadsFromTheMainMenuToBuyingItsWeaponTellsTheServerAndResumesFromTheProfileAfterARestart()
	{
		GameApp app = Start(true);
		PlayerProfile profile = app.Profile;
		GuideComm guide = GuideComm.Instance;
		MainMenu mainMenu = app.GetViewModel().GetMenu<MainMenu>();
		// The server's record has the guide at buying a weapon; back on the main menu its first tip shows.
		Assert.Equal((int)GUIDE_FORCE_STEP.BUY_WEAPON, guide.ForStep);
		mainMenu.Hide();
		mainMenu.Show(null);
		Assert.True(GuideTip(app, GUIDE_FORCE_STEP.BUY_WEAPON, 1));
		Assert.True(UIMask.Instance.gameObject.activeSelf);

		// The store's first-open pages come first; the last hands on to the guide, whose Pistol the player lacks.
		StoreMenu store = OpenStore(app);
		for (int i = 0; i < 2; i++)
		{
			System.Threading.Thread.Sleep(1100);
			app.GetViewModel().Context.tutorialMenu.NextStep();
		}
		Assert.False(app.InTutorial);
		Assert.Equal(3, guide.ForceChildStep);
		Assert.True(GuideTip(app, GUIDE_FORCE_STEP.BUY_WEAPON, 3));
		Assert.False(GuideTip(app, GUIDE_FORCE_STEP.BUY_WEAPON, 1));
		StoreContext context = app.GetViewModel().Context.storeMenu;
		context.Inventory.SelectItem(0);
		store.OnBtnBuy();
		Assert.True(GuideTip(app, GUIDE_FORCE_STEP.BUY_WEAPON, 4));

		// The purchase ends the step: the next goes to the server, whose role record brings it back.
		store.SendBuyItem();
		Assert.Equal((int)GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN, guide.ForStep);
		Assert.False(GuideTip(app, GUIDE_FORCE_STEP.BUY_WEAPON, 4));
		Assert.False(UIMask.Instance.gameObject.activeSelf);
		RunFramesUntil(() => profile.ForceGuideStep == (int)GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN && profile.Items.Has("Pistol"));
		Assert.Equal((int)GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN, profile.ForceGuideStep);
		Assert.True(profile.Items.Has("Pistol"));
		MessageMenu.Instance.OnConfirm();

		// Restarted, the game takes the step up from the profile the login brings, not from what it held: the
		// stand-in keeps nothing, so its record is at buying the weapon again, and the main menu leads there.
		app = Start(true);
		guide = GuideComm.Instance;
		mainMenu = app.GetViewModel().GetMenu<MainMenu>();
		Assert.Equal(app.Profile.ForceGuideStep, guide.ForStep);
		Assert.Equal((int)GUIDE_FORCE_STEP.BUY_WEAPON, guide.ForStep);
		mainMenu.Hide();
		mainMenu.Show(null);
		Assert.Equal(1, guide.ForceChildStep);
		Assert.True(GuideTip(app, GUIDE_FORCE_STEP.BUY_WEAPON, 1));
	}

	[Fact]
	public void AWarehouseUpgradeIsChargedAndTimedAndASpeedUpTakesCoinsRaisesTheLevelAndIsAnnounced()
	{
		GameApp app = Start(true);
		PlayerProfile profile = app.Profile;
		ItemBase m4 = profile.Items.Find("M4");
		app.GetViewModel().GetMenu<MainMenu>().OnBtnWarehouse();
		EngineHost.RunFrames(2);
		WarehouseMenu warehouse = app.GetViewModel().GetMenu<WarehouseMenu>();
		WarehouseContext context = app.GetViewModel().Context.warehouseMenu;

		Assert.True(Shown("Panel-Warehouse"));
		Assert.Equal("M4", context.Inventory.GetItem(0).Name);
		Assert.Equal("30", context.UpgradeDataInfoAll.PropertyData.GetItem(0).CurrentValue);

		// The magazine's first level, through its row: 100 money and 10 minutes.
		UpgradeData row = context.UpgradeDataInfoAll.PropertyData.GetItem(0);
		row.OnBtnUpgrade();
		Assert.True(Shown("Panel-UpgradeTip"));
		Assert.Equal("32", context.CurrentPropertyInfo.willValue);
		warehouse.OnCurrentPropertyOK();
		RunFramesUntil(() => m4.OnEndUpgrade != null);
		Assert.Equal(500, profile.Money);
		Assert.NotNull(m4.GetProperty(0).upgradeTime);
		Assert.True(context.UpgradeDataInfoAll.PropertyData.GetItem(0).bSpeedUp);

		// Ten minutes left take one coin.
		row.OnBtnSpeedUp();
		Assert.Equal("1", context.CurrentPropertyInfo.speedTip);
		warehouse.OnCurrentPropertyOK();
		RunFramesUntil(() => Shown("Panel-UpgradeNotify"));
		Assert.True(Shown("Panel-UpgradeNotify"));
		Assert.Equal(11, profile.Coins);
		Assert.Equal(1, m4.GetProperty(0).level);
		Assert.Null(m4.GetProperty(0).upgradeTime);
		Assert.Equal("M4", context.EndUpgradeNotification.GetItem(0).Name);
		WarehouseEndUpgradeNotificationProperty magazine = context.EndUpgradeNotification.GetItem(0).PropertyList.GetItem(0);
		Assert.Equal("30", magazine.From);
		Assert.Equal(32f, magazine.To);
		// The page's once-a-second refresh shows the new value.
		EngineHost.RunFrames(31);
		Assert.Equal("32", context.UpgradeDataInfoAll.PropertyData.GetItem(0).CurrentValue);
		context.OnBtnCloseEndUpgradeNotification();
		Assert.False(Shown("Panel-UpgradeNotify"));
	}

	[Fact]
	public void AStoreTabListsItsCategoryAndTheWarehouseButtonOpensTheWarehouse()
	{
		GameApp app = Start(false);
		OpenStore(app);
		StoreContext context = app.GetViewModel().Context.storeMenu;

		context.OnBtnTurrets();
		Assert.Equal(new[] { "Cannon Tower", "Ice Ring Tower" }, Enumerable.Range(0, context.Inventory.Count).Select(i => context.Inventory.GetItem(i).Name));
		Assert.False(context.WeaponChecked);
		context.OnBtnProps();
		Assert.Equal("Landmine", context.Inventory.GetItem(0).Name);

		context.OnBtnWarehouse();
		Assert.False(Shown("Panel-Store"));
		Assert.True(Shown("Panel-Warehouse"));
	}
}
