using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

public class StoreTests
{
	// The first scene; with the server stand-in running first when the test talks to it.
	static GameApp Start(bool server)
	{
		if (server)
		{
			// The previous test's server exits once its client is reset away: the stand-in serves one client.
			EngineHost.Reset();
			StartServer(afterPrevious: true);
		}
		StartGame();
		if (server)
		{
			RunFramesUntil(() => DataNetworkManager.Instance.bHandShake);
			Assert.True(DataNetworkManager.Instance.bHandShake);
		}
		return GameApp.Instance;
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
	public void TheStoreListsItsGoodsAndBuysTheSelectedOneThroughTheServer()
	{
		GameApp app = Start(true);
		StoreMenu store = OpenStore(app);
		StoreContext context = app.GetViewModel().Context.storeMenu;

		Assert.True(Shown("Panel-Store"));
		Assert.Equal(new[] { "Pistol", "M4" }, Enumerable.Range(0, 2).Select(i => context.Inventory.GetItem(i).Name));

		context.Inventory.SelectItem(0);
		Assert.Equal("Pistol", context.ItemDetail.locName);

		app.Profile.Money = 500;
		store.OnBtnBuy();
		Assert.True(Shown("Panel-StoreBuyCheck"));
		Assert.False(context.ReplacePayVisible);

		store.SendBuyItem();
		string success = app.LocalizationEx["Confirm.SuccessBuy"];
		RunFramesUntil(() => MessageMenu.Instance.m_label.text == success);
		Assert.True(MessageMenu.Instance.gameObject.activeSelf);
		Assert.Equal(success, MessageMenu.Instance.m_label.text);
	}

	[Fact]
	public void BuyingWithoutMoneyOrCoinsShowsNotEnoughCoinAndCoinsCoverShortMoney()
	{
		GameApp app = Start(false);
		StoreMenu store = OpenStore(app);
		StoreContext context = app.GetViewModel().Context.storeMenu;
		context.Inventory.SelectItem(0);

		app.Profile.Money = 100;
		app.Profile.Coins = 3;
		store.OnBtnBuy();
		Assert.True(Shown("Panel-NotEnoughCoin"));
		Assert.False(Shown("Panel-StoreBuyCheck"));

		// 400 money short at 100 a coin takes 4 coins.
		app.Profile.Coins = 4;
		store.OnBtnBuy();
		Assert.True(Shown("Panel-StoreBuyCheck"));
		Assert.True(context.ReplacePayVisible);
		Assert.Equal(4, context.ReplacePayCoin);
	}

	[Fact]
	public void TheWarehouseListsOwnedItemsAndUpgradesAPropertyThroughTheServer()
	{
		GameApp app = Start(true);
		// As the server's item list gives a held item: its type's item with the server's id.
		ItemBase pistol = app.ItemTypeManager.GetItemType(1002).CreateItem(1);
		pistol.ID = 7;
		app.Profile.Items.Add(pistol);
		app.GetViewModel().GetMenu<MainMenu>().OnBtnWarehouse();
		EngineHost.RunFrames(2);
		WarehouseMenu warehouse = app.GetViewModel().GetMenu<WarehouseMenu>();
		WarehouseContext context = app.GetViewModel().Context.warehouseMenu;

		Assert.True(Shown("Panel-Warehouse"));
		Assert.Equal("Pistol", context.Inventory.GetItem(0).Name);
		Assert.Equal(0, context.Inventory.SelectedIndex);

		Assert.Equal("12", context.UpgradeDataInfoAll.PropertyData.GetItem(0).CurrentValue);

		// 50 money short and no coins: refused.
		UpgradeData row = context.UpgradeDataInfoAll.PropertyData.GetItem(0);
		row.OnBtnUpgrade();
		warehouse.OnCurrentPropertyOK();
		Assert.True(Shown("Panel-NotEnoughCoin"));

		app.Profile.Money = 50;
		row.OnBtnUpgrade();
		Assert.True(Shown("Panel-UpgradeTip"));
		Assert.Equal("14", context.CurrentPropertyInfo.willValue);
		warehouse.OnCurrentPropertyOK();
		Assert.False(Shown("Panel-UpgradeTip"));
		RunFramesUntil(() => pistol.OnEndUpgrade != null);

		Assert.NotNull(pistol.OnEndUpgrade);
		// The server's record of the upgrade under way: the row's speed-up opens its tip, ten minutes for a coin.
		pistol.GetProperty(0).upgradeTime = TimeManager.Instance.GetServerNow().AddMinutes(10);
		row.OnBtnSpeedUp();
		Assert.True(Shown("Panel-UpgradeTip"));
		Assert.True(context.CurrentPropertyInfo.bSpeedup);
		Assert.Equal("1", context.CurrentPropertyInfo.speedTip);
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
