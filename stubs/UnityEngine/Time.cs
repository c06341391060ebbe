// Stands in for the Unity engine: Time, advanced by EngineHost one fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime => EngineHost.FrameTime;
		public static float smoothDeltaTime => EngineHost.FrameTime;
		public static float realtimeSinceStartup => time;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			time += EngineHost.FrameTime;
		}

		internal static void Reset()
		{
			time = 0f;
			frameCount = 0;
		}
	}
}
