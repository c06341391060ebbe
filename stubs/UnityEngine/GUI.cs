// Stands in for the Unity engine: immediate-mode GUI and Gizmos; they keep the state the code sets, draw nothing, and no button is ever pressed.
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

		public static bool Button(Rect position, string text) => false;
		public static bool Button(Rect position, Texture image) => false;
		public static bool Button(Rect position, string text, GUIStyle style) => false;
		public static bool Button(Rect position, Texture image, GUIStyle style) => false;
		public static bool RepeatButton(Rect position, string text) => false;
		public static bool RepeatButton(Rect position, Texture image) => false;
		public static bool RepeatButton(Rect position, string text, GUIStyle style) => false;
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) => false;
		public static void DrawTexture(Rect position, Texture image) { }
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
