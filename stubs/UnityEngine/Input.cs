// Stands in for the Unity engine: Input, Touch and TouchPhase (state set by EngineHost).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase, int tapCount = 1)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
			this.tapCount = tapCount;
			deltaTime = Time.deltaTime;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		internal static Vector3 s_mousePosition;
		internal static readonly bool[] s_mouse = new bool[3], s_mousePrev = new bool[3];
		internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysPrev = new HashSet<KeyCode>();

		public static Touch[] touches => (Touch[])s_touches.Clone();
		public static int touchCount => s_touches.Length;
		public static Touch GetTouch(int index) => s_touches[index];
		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition => s_mousePosition;
		public static bool GetMouseButton(int button) => s_mouse[button];
		public static bool GetMouseButtonDown(int button) => s_mouse[button] && !s_mousePrev[button];
		public static bool GetMouseButtonUp(int button) => !s_mouse[button] && s_mousePrev[button];

		public static bool GetKey(KeyCode key) => s_keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key) && !s_keysPrev.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !s_keys.Contains(key) && s_keysPrev.Contains(key);
		public static bool anyKey => s_keys.Count > 0 || s_mouse[0] || s_mouse[1] || s_mouse[2];

		internal static void EndFrame()
		{
			s_mouse.CopyTo(s_mousePrev, 0);
			s_keysPrev.Clear();
			s_keysPrev.UnionWith(s_keys);
		}

		internal static void Reset()
		{
			s_touches = new Touch[0];
			s_mousePosition = Vector3.zero;
			System.Array.Clear(s_mouse, 0, 3);
			s_keys.Clear();
			EndFrame();
		}
	}
}
