using EZData;
using UnityEngine;
using Xunit;

namespace CALVEFEN.Tests.Game
{
	public class EZDataTests
	{
		[Fact]
		public void InterpPropertyBlendsTowardANewValueOverFramesFromWhatIsShown()
		{
			EngineHost.Reset();
			InterpProperty<int> gold = new InterpProperty<int>();
			gold.SetValue(100);
			gold.SetValue(200);

			int previous = gold.GetValue();
			Assert.Equal(100, previous);
			float blend = 0f;
			for (int i = 0; i < 15; i++)
			{
				EngineHost.RunFrame();
				blend += Time.deltaTime;
				gold.InterpValue = blend;
				Assert.True(gold.GetValue() >= previous);
				previous = gold.GetValue();
			}
			Assert.Equal(150, gold.GetValue());

			// A new target mid-blend starts from the shown 150, not from 100 or 200.
			gold.SetValue(50);
			gold.InterpValue = 0f;
			Assert.Equal(150, gold.GetValue());
			gold.InterpValue = 0.5f;
			Assert.Equal(100, gold.GetValue());
			gold.InterpValue = 1.3f;
			Assert.Equal(50, gold.GetValue());
		}

		[Fact]
		public void ContextPropertyAndCollectionNotifyChangeInsertRemoveSelectionAndClear()
		{
			EngineHost.Reset();
			StoreGunDetail detail = new StoreGunDetail();
			string log = string.Empty;
			detail.LuckyNameProperty.OnChange += () => log += "change:" + detail.LuckyName + ";";
			detail.Proptertys.OnItemInsert += (position, item) => log += "insert:" + position + ":" + ((ItemProperty)item).Name + ";";
			detail.Proptertys.OnItemRemove += position => log += "remove:" + position + ";";
			detail.Proptertys.OnSelectionChange += () => log += "select:" + detail.Proptertys.SelectedIndex + ";";
			detail.Proptertys.OnItemsClear += () => log += "clear;";

			detail.LuckyName = "Lucky";
			detail.LuckyName = "Lucky";
			ItemProperty power = new ItemProperty { Name = "Power", Value = "12" };
			ItemProperty range = new ItemProperty { Name = "Range", Value = "30" };
			detail.Proptertys.Add(power);
			detail.Proptertys.Add(range);
			detail.Proptertys.SelectItem(1);
			detail.Proptertys.Remove(power);
			detail.Reset();

			Assert.Equal("change:Lucky;insert:0:Power;insert:1:Range;select:1;remove:0;clear;select:-1;change:;", log);
			Assert.Equal(0, detail.Proptertys.Count);
			Assert.True(detail.Visible);
		}
	}
}
