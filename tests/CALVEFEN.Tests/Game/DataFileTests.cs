/*
 * Parses the CondData and SkuData text assets and checks their lookups: conditions by type in file
 * order, and Google and iOS SKUs split into sets and looked up by id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace CALVEFEN.Tests.Game
{
	public class DataFileTests
	{
		[Fact]
		public void CondDataReadsItsConditionsInFileOrder()
		{
			EngineHost.Reset();
			CondData data = new CondData(Resources.Load<TextAsset>("CondData").text);

			Assert.Equal(3, data.Conds.Count);
			Assert.Equal(1, data.FindCondIndexByType(3));
			Assert.Equal("Cond.HitHead", data.Conds[1].Desc);
			// A type absent from the file gives -1 rather than throwing.
			Assert.Equal(-1, data.FindCondIndexByType(2));
		}

		[Fact]
		public void SkuDataSplitsGoogleItemsByConsumeFlagAndLooksUpPrices()
		{
			EngineHost.Reset();
			CGoogleSkuData data = new CGoogleSkuData(Resources.Load<TextAsset>("SkuData").text);

			Assert.Equal(new List<string> { "coins_small", "coins_large" }, data.GetGoogleManageSet());
			Assert.Equal(new List<string> { "remove_ads" }, data.GetGoogleUnManageSet());
			Assert.Equal(4.99, data.GetGoogleSkuDollarVById("coins_large"));
			Assert.Equal(600, data.GetGoogleSkuEmoneyById("coins_large"));
			Assert.Equal(100, data.GetIosSkuEmoneyById("ios_coins_small"));
			// An iOS id looked up among Google SKUs gives 0, so the two stores' ids are kept
			// apart.
			Assert.Equal(0, data.GetGoogleSkuEmoneyById("ios_coins_small"));
		}
	}
}
