using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	static string Text(string path)
	{
		return ((TextAsset)Resources.Load(path, typeof(TextAsset))).text;
	}

	static PlayerProfile NewProfile()
	{
		return new PlayerProfile(new LevelList(Text("LevelList")), new AchievementData(Text("AchievementData")), new WaveLevelList(Text("WaveLevelList")));
	}

	static ItemTypeManager ItemTypes()
	{
		return new ItemTypeManager(Text("ItemTypes"), new PromotionTable(Text("PromotionTable")));
	}

	[Fact]
	public void Paying_CoinsReplaceTheMoneyMissing()
	{
		PlayerProfile profile = NewProfile();
		profile.Money = 1000;
		profile.Coins = 10;

		// Enough money: no coins replace any, and the rest is left.
		Assert.True(profile.CanPay(600, 0));
		Assert.False(profile.IsNeedCoinReplacePay(600));
		Assert.Equal(0, profile.GetNeedCoin(600));
		Assert.Equal(2, profile.GetReplacePayCoin(600, 2));
		Assert.Equal(400, profile.GetReMainMoney(600));

		// 250 missing: 3 coins worth 100 each make it up, on top of the 2 the price asks.
		Assert.True(profile.IsNeedCoinReplacePay(1250, 2));
		Assert.Equal(3, profile.GetNeedCoin(1250));
		Assert.Equal(5, profile.GetReplacePayCoin(1250, 2));
		Assert.Equal(0, profile.GetReMainMoney(1250));
		Assert.True(profile.CanPay(1250, 2));
		Assert.False(profile.CanPay(1250, 8));

		// 2000 missing needs 20 coins, more than the player holds.
		Assert.True(profile.IsNeedCoinReplacePay(3000));
		Assert.Equal(20, profile.GetReplacePayCoin(3000));
		Assert.False(profile.CanPay(3000, 0));
	}

	[Fact]
	public void Upgrades_RankAndPropertiesComeFromThePromotionTable()
	{
		WeaponItem m4 = (WeaponItem)ItemTypes().GetItemType(1001).CreateItem(1);
		IUpgradableItem item = m4;

		Assert.Equal(0, item.Rank);
		Assert.Equal(3, m4.PropertyCount);
		Property magazine = m4.GetProperty("magSize");
		Assert.Equal(30f, magazine.GetValue());
		Assert.Equal(3, magazine.Config.LevelCount);
		Assert.Equal("40", item.ItemConfig.Ranks[0].GetProperty(0).MostValue);
		Assert.Null(item.GetProperty(3));
		magazine.level = 2;
		Assert.Equal(34f, m4.PropertyDic["magSize"]);
		Assert.True(item.CanUpgrade);

		// The last rank starts its own properties at level 0; with all of them full nothing is left.
		m4.Rank = 1;
		Assert.Equal(0, item.GetProperty(0).level);
		Assert.Equal(36f, item.GetProperty(0).GetValue());
		Assert.True(item.CanUpgrade);
		for (int i = 0; i < m4.PropertyCount; i++)
		{
			item.GetProperty(i).level = item.GetProperty(i).Config.LevelCount;
		}
		Assert.False(item.CanUpgrade);
	}
}
