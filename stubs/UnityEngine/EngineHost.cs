// Stands in for the Unity engine's player loop: the host's calls (not Unity API) that run frames and feed Input.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Unscaled seconds each RunFrame advances (default 1/30 s).</summary>
		public static float FrameTime { get; set; } = 1f / 30f;

		/// <summary>Folder Resources.Load reads; null means the Resources folder next to the program.</summary>
		public static string ResourcesRoot { get; set; }

		/// <summary>One frame: Start for new behaviours, FixedUpdate steps, Update, coroutines, Invoke and timed Destroy, LateUpdate, end-of-frame waits, then the frame's destroys.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			Scene.RunStarts();
			while (Time.NextFixedStep())
			{
				Time.s_inFixedUpdate = true;
				try
				{
					Scene.ForEachBehaviour(mb => Scene.Call(mb, "FixedUpdate"), true);
					Scene.RunCoroutines(Coroutine.Wait.FixedUpdate);
				}
				finally
				{
					Time.s_inFixedUpdate = false;
				}
			}
			Scene.RunStarts();
			Scene.ForEachBehaviour(mb => Scene.Call(mb, "Update"), true);
			Scene.RunCoroutines(Coroutine.Wait.Frame);
			Scene.RunTimers();
			Scene.ForEachBehaviour(mb => Scene.Call(mb, "LateUpdate"), true);
			Scene.RunCoroutines(Coroutine.Wait.EndOfFrame);
			Scene.ProcessDestroys();
			Scene.s_coroutines.RemoveAll(c => c.m_done);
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
			Resources.ClearCache();
			Input.Reset();
			Time.Reset();
			Application.Reset();
			SetScreenSize(1280, 720);
		}

		public static void SetTouches(params Touch[] touches) { Input.s_touches = touches ?? new Touch[0]; }

		public static void SetMouse(Vector3 position, bool buttonDown) { SetMouse(position, 0, buttonDown); }

		public static void SetMouse(Vector3 position, int button, bool buttonDown)
		{
			Input.s_mousePosition = position;
			Input.s_mouse[button] = buttonDown;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.s_keys.Add(key);
			else Input.s_keys.Remove(key);
		}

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
