/*
 * Feeds touches to FingerManager through EngineHost, one frame per phase, and checks the position
 * and move offset it reports for each finger tag, and when it drops a finger.
 */
using UnityEngine;
using Xunit;

namespace CALVEFEN.Tests.Game
{
	public class FingerManagerTests
	{
		[Fact]
		public void TracksATouchFromBeganThroughMovedToEnded()
		{
			EngineHost.Reset();
			FingerManager fingers = new GameObject("Input").AddComponent<FingerManager>();

			EngineHost.SetTouches(new Touch(3, new Vector2(100f, 200f), Vector2.zero, TouchPhase.Began));
			EngineHost.RunFrame();
			Assert.Same(fingers, FingerManager.GetInstance());
			// A touch that begins with no tag given is expected under finger_yaw.
			Assert.Equal(new Vector2(100f, 200f), fingers.GetPosition(FingerManager.FINGER_TAG.finger_yaw));

			EngineHost.SetTouches(new Touch(3, new Vector2(120f, 190f), new Vector2(20f, -10f), TouchPhase.Moved));
			EngineHost.RunFrame();
			Assert.Equal(new Vector2(120f, 190f), fingers.GetPosition(FingerManager.FINGER_TAG.finger_yaw));
			// (6, -3) is the deltaPosition (20, -10) times 0.3; the tolerance covers float
			// rounding.
			Assert.True(Vector2.Distance(new Vector2(6f, -3f), fingers.GetMoveOffset(FingerManager.FINGER_TAG.finger_yaw)) < 0.0001f);

			EngineHost.SetTouches(new Touch(3, new Vector2(120f, 190f), Vector2.zero, TouchPhase.Stationary));
			EngineHost.RunFrame();
			// A stationary touch gives no offset but keeps its finger running.
			Assert.Equal(Vector2.zero, fingers.GetMoveOffset(FingerManager.FINGER_TAG.finger_yaw));
			Assert.NotNull(fingers.FindRunningFinger(3));

			EngineHost.SetTouches(new Touch(3, new Vector2(120f, 190f), Vector2.zero, TouchPhase.Ended));
			EngineHost.RunFrame();
			Assert.Null(fingers.FindRunningFinger(3));
			Assert.Equal(Vector2.zero, fingers.GetPosition(FingerManager.FINGER_TAG.finger_yaw));
		}

		[Fact]
		public void AFireFingerKeepsItsTagAndStandsInForYaw()
		{
			EngineHost.Reset();
			FingerManager fingers = new GameObject("Input").AddComponent<FingerManager>();
			EngineHost.SetTouches(new Touch(1, new Vector2(50f, 50f), Vector2.zero, TouchPhase.Began));
			EngineHost.RunFrame();

			fingers.AddFinger(1, FingerManager.FINGER_TAG.finger_fire);
			// A second AddFinger for the same id is expected not to retag it, so finger_move stays
			// at zero below.
			fingers.AddFinger(1, FingerManager.FINGER_TAG.finger_move);
			EngineHost.SetTouches(new Touch(1, new Vector2(60f, 50f), new Vector2(10f, 0f), TouchPhase.Moved));
			EngineHost.RunFrame();

			Assert.Equal(new Vector2(60f, 50f), fingers.GetPosition(FingerManager.FINGER_TAG.finger_fire));
			Assert.Equal(Vector2.zero, fingers.GetPosition(FingerManager.FINGER_TAG.finger_move));
			// No finger is tagged yaw here, yet its offset is the fire finger's delta (10, 0)
			// times 0.3.
			Assert.True(Vector2.Distance(new Vector2(3f, 0f), fingers.GetMoveOffset(FingerManager.FINGER_TAG.finger_yaw)) < 0.0001f);

			// With no touches left every finger is dropped.
			EngineHost.SetTouches();
			EngineHost.RunFrame();
			Assert.Equal(Vector2.zero, fingers.GetPosition(FingerManager.FINGER_TAG.finger_fire));
		}
	}
}
