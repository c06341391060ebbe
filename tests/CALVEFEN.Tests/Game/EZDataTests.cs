/*
 * Checks that InterpProperty blends from the shown value toward the latest set one, with
 * InterpValue as the blend.
 */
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
			// 150 is halfway from 100 to 200, so 15 frames of deltaTime must sum to a blend of
			// 0.5.
			Assert.Equal(150, gold.GetValue());

			// A new target mid-blend starts from the shown 150, not from 100 or 200.
			gold.SetValue(50);
			gold.InterpValue = 0f;
			Assert.Equal(150, gold.GetValue());
			gold.InterpValue = 0.5f;
			Assert.Equal(100, gold.GetValue());
			// A blend past 1 stops at the target instead of going on to 20 (150 − 1.3 × 100).
			gold.InterpValue = 1.3f;
			Assert.Equal(50, gold.GetValue());
		}
	}
}
