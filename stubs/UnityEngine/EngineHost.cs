// Stands in for the Unity engine's player loop: the host's calls (not Unity API) that run frames and feed Input.
namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Seconds each RunFrame advances Time (default 1/30 s).</summary>
		public static float FrameTime { get; set; } = 1f / 30f;

		/// <summary>Folder Resources.Load reads; null means the Resources folder next to the program.</summary>
		public static string ResourcesRoot { get; set; }

		/// <summary>One frame: Start for new behaviours, the triggers entered, Update, coroutines, timed Destroy, LateUpdate, OnGUI, then the frame's destroys.</summary>
		public static void RunFrame()
		{
			// Destroys the host asked for between frames belong to the frame before.
			Scene.ProcessDestroys();
			Time.Advance();
			Scene.RunStarts();
			Physics.StepTriggers();
			Scene.ForEachBehaviour(mb => Scene.Call(mb, "Update"));
			Scene.RunCoroutines();
			Scene.RunTimedDestroys();
			Scene.ForEachBehaviour(mb => Scene.Call(mb, "LateUpdate"));
			Scene.ForEachBehaviour(mb => Scene.Call(mb, "OnGUI"));
			Scene.ProcessDestroys();
			Input.EndFrame();
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) RunFrame();
		}

		/// <summary>Destroys every object at once without callbacks and clears prefabs, input, time, screen size, level name and the log callback.</summary>
		public static void Reset()
		{
			Scene.Clear();
			Physics.Reset();
			Resources.ClearCache();
			Input.Reset();
			Time.Reset();
			Application.Reset();
			SetScreenSize(1280, 720);
		}

		/// <summary>The touches Input reports from now on (until set again).</summary>
		public static void SetTouches(params Touch[] touches) { Input.s_touches = touches ?? new Touch[0]; }

		/// <summary>Holds a mouse button down or lets it go; GetMouseButtonDown is true in the first frame it is down.</summary>
		public static void SetMouseButton(int button, bool down) { Input.s_mouse[button] = down; }

		/// <summary>Moves the mouse to a screen point (pixels, y up).</summary>
		public static void SetMousePosition(Vector2 position) { Input.s_mousePosition = position; }

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>The scene name Application.loadedLevelName reports.</summary>
		public static string LoadedLevelName { get { return Application.loadedLevelName; } set { Application.loadedLevelName = value; } }

		/// <summary>The language Application.systemLanguage reports.</summary>
		public static SystemLanguage SystemLanguage { get { return Application.systemLanguage; } set { Application.systemLanguage = value; } }
	}
}
