/*
 * Drives two tween components frame by frame under EngineHost: iTweenControl reparents its object
 * to the panel, slides it from y -154 up to 0 and destroys it on arrival, while
 * TweenerControl.ResetPosition rewinds a finished TweenPosition so it plays again.
 */
using UnityEngine;
using Xunit;

namespace CALVEFEN.Tests.Game
{
	public class TweenTests
	{
		[Fact]
		public void ITweenControlSlidesItsBadgeIntoThePanelAndRemovesItOnArrival()
		{
			EngineHost.Reset();
			GameObject uiRoot = new GameObject("UI Root");
			GameObject panel = new GameObject("Panel-FPS", typeof(UIPanel));
			panel.transform.parent = uiRoot.transform;
			GameObject badge = new GameObject("Badge");

			// iTweenControl is internal to the game's assembly, so it is added by its type name.
			badge.AddComponent(typeof(TweenerControl).Assembly.GetType("iTweenControl"));
			Assert.Same(panel.transform, badge.transform.parent);
			Assert.Equal(new Vector3(0f, -154f, 0f), badge.transform.localPosition);

			// Fifteen frames reach about halfway, y near -77, so the slide takes roughly thirty
			// frames at a steady pace.
			EngineHost.RunFrames(15);
			Assert.True(Mathf.Abs(badge.transform.localPosition.y + 77f) < 0.5f);
			EngineHost.RunFrames(14);
			Assert.True(badge);
			Assert.True(badge.transform.localPosition.y > -10f && badge.transform.localPosition.y < 0f);

			// Two more frames pass arrival; the destroyed badge then compares false, though its
			// transform still reads zero.
			EngineHost.RunFrames(2);
			Assert.False(badge);
			Assert.Equal(Vector3.zero, badge.transform.localPosition);
		}

		[Fact]
		public void TweenerControlReplaysItsTweenFromTheStart()
		{
			EngineHost.Reset();
			GameObject arrow = new GameObject("Arrow");
			TweenPosition tween = arrow.AddComponent<TweenPosition>();
			tween.to = new Vector3(100f, 0f, 0f);
			arrow.AddComponent<TweenerControl>();

			EngineHost.RunFrames(35);
			Assert.Equal(new Vector3(100f, 0f, 0f), arrow.transform.localPosition);
			Assert.False(tween.enabled);

			// The static reset puts the object back at its start and re-enables the finished
			// tween.
			TweenerControl.ResetPosition();
			Assert.Equal(Vector3.zero, arrow.transform.localPosition);
			Assert.True(tween.enabled);
			EngineHost.RunFrames(15);
			Assert.True(Mathf.Abs(arrow.transform.localPosition.x - 50f) < 0.5f);
			EngineHost.RunFrames(20);
			Assert.Equal(new Vector3(100f, 0f, 0f), arrow.transform.localPosition);
		}
	}
}
