// Stands in for the Unity engine: Screen (size set by the host through EngineHost.SetScreenSize).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}
}
