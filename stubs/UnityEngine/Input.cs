// Stands in for the Unity engine: Input, Touch and TouchPhase (state set by EngineHost).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.phase = phase;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		internal static readonly bool[] s_mouse = new bool[3], s_mousePrev = new bool[3];

		/// <summary>The mouse in screen pixels, y up (Unity's mousePosition, which the game itself does not read).</summary>
		internal static Vector2 s_mousePosition;
		public static Touch[] touches => (Touch[])s_touches.Clone();
		public static int touchCount => s_touches.Length;
		public static Touch GetTouch(int index) => s_touches[index];
		public static bool GetMouseButtonDown(int button) => s_mouse[button] && !s_mousePrev[button];

		internal static void EndFrame() { s_mouse.CopyTo(s_mousePrev, 0); }

		internal static void Reset()
		{
			s_touches = new Touch[0];
			System.Array.Clear(s_mouse, 0, 3);
			s_mousePosition = Vector2.zero;
			EndFrame();
		}
	}
}
