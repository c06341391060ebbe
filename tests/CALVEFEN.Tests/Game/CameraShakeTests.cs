/*
 * Runs CameraShake and CameraShakeSimple on a camera object frame by frame through EngineHost, and
 * checks that each one moves the camera off the transform given as m_TransformPos and then brings
 * it back.
 */
using UnityEngine;
using Xunit;

namespace CALVEFEN.Tests.Game
{
	public class CameraShakeTests
	{
		[Fact]
		public void ShakeMovesTheCameraThenSettlesBackOnItsAnchorAfterTheDuration()
		{
			EngineHost.Reset();
			GameObject anchor = new GameObject("CameraPos");
			anchor.transform.localPosition = new Vector3(0f, 1.5f, -4f);
			GameObject cameraObject = new GameObject("Camera", typeof(Camera));
			// The camera starts on the anchor, so any distance measured later is the shake's
			// offset.
			cameraObject.transform.localPosition = anchor.transform.localPosition;
			CameraShake shake = cameraObject.AddComponent<CameraShake>();
			shake.m_TransformPos = anchor.transform;
			// One frame before shaking lets the component start with its fields already set.
			EngineHost.RunFrame();

			shake.Shake(0.8f, 1f, 10f, 0f);
			float farthest = 0f;
			for (int i = 0; i < 15; i++)
			{
				EngineHost.RunFrame();
				// The largest distance over all frames is kept, since the offset on any single
				// frame could be small.
				farthest = Mathf.Max(farthest, Vector3.Distance(cameraObject.transform.localPosition, anchor.transform.localPosition));
			}
			Assert.True(farthest > 0.1f);

			// A second Shake while shaking is ignored, and the first one still ends after its second.
			shake.Shake(5f, 10f, 10f, 0f);
			EngineHost.RunFrames(60);
			Assert.True(Vector3.Distance(cameraObject.transform.localPosition, anchor.transform.localPosition) < 0.001f);
		}

		[Fact]
		public void SimpleShakeDecaysToItsEndAndEasesBack()
		{
			EngineHost.Reset();
			GameObject anchor = new GameObject("CameraPos");
			GameObject cameraObject = new GameObject("Camera");
			CameraShakeSimple shake = cameraObject.AddComponent<CameraShakeSimple>();
			shake.m_TransformPos = anchor.transform;
			EngineHost.RunFrame();

			shake.DoShake(0.3f, 0.1f);
			EngineHost.RunFrame();
			Assert.NotEqual(Vector3.zero, cameraObject.transform.localPosition);

			EngineHost.RunFrames(60);
			// The anchor was left at the origin, so the camera's own magnitude is its distance
			// from the anchor.
			Assert.True(cameraObject.transform.localPosition.magnitude < 0.001f);
		}
	}
}
