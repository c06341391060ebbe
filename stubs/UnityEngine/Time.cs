// Stands in for the Unity engine: Time, advanced by EngineHost one fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_deltaTime, s_unscaledTime, s_fixedTime;
		static int s_frameCount;
		internal static bool s_inFixedUpdate;

		public static float time => s_inFixedUpdate ? s_fixedTime : s_time;
		public static float deltaTime => s_inFixedUpdate ? fixedDeltaTime : s_deltaTime;
		public static float smoothDeltaTime => s_deltaTime;
		public static float unscaledDeltaTime => EngineHost.FrameTime;
		public static float unscaledTime => s_unscaledTime;
		public static float realtimeSinceStartup => s_unscaledTime;
		public static float fixedTime => s_fixedTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => s_frameCount;

		internal static void Advance()
		{
			s_frameCount++;
			s_deltaTime = EngineHost.FrameTime * timeScale;
			s_time += s_deltaTime;
			s_unscaledTime += EngineHost.FrameTime;
		}

		/// <summary>Steps fixed time towards the frame time; false once it has caught up.</summary>
		internal static bool NextFixedStep()
		{
			if (timeScale <= 0f || s_fixedTime + fixedDeltaTime > s_time + 1e-6f) return false;
			s_fixedTime += fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			s_time = s_deltaTime = s_unscaledTime = s_fixedTime = 0f;
			s_frameCount = 0;
			s_inFixedUpdate = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
