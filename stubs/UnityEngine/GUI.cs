// Stands in for the Unity engine: immediate-mode GUI and Gizmos; they keep the state the code sets and draw nothing; a button reads the pointer Input holds.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
	}

	/// <summary>A blank skin; Resources.Load gives one.</summary>
	public class GUISkin : Object
	{
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static bool Button(Rect position, string text) => Released(position);
		public static bool Button(Rect position, Texture image) => Released(position);
		public static bool Button(Rect position, string text, GUIStyle style) => Released(position);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Released(position);
		public static bool RepeatButton(Rect position, string text) => Held(position);
		public static bool RepeatButton(Rect position, Texture image) => Held(position);
		public static bool RepeatButton(Rect position, string text, GUIStyle style) => Held(position);
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) => Held(position);
		public static void DrawTexture(Rect position, Texture image) { }

		/// <summary>In GUI coordinates (y down): the mouse let go, or a touch ended, inside position this frame.</summary>
		static bool Released(Rect position)
		{
			if (!Input.s_mouse[0] && Input.s_mousePrev[0] && position.Contains(GuiPoint(Input.s_mousePosition))) return true;
			return System.Array.Exists(Input.s_touches, t => t.phase == TouchPhase.Ended && position.Contains(GuiPoint(t.position)));
		}

		/// <summary>The mouse, or a touch that has not ended, held down inside position.</summary>
		static bool Held(Rect position)
		{
			if (Input.s_mouse[0] && position.Contains(GuiPoint(Input.s_mousePosition))) return true;
			return System.Array.Exists(Input.s_touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && position.Contains(GuiPoint(t.position)));
		}

		static Vector2 GuiPoint(Vector2 screen) => new Vector2(screen.x, Screen.height - screen.y);
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
		public static bool Button(string text) => false;
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public static class GUIUtility
	{
		/// <summary>Turns GUI.matrix by angle degrees around a screen point.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
