// Stands in for the Unity engine: Debug (log to standard output and error; no drawing).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
		/// <summary>
		/// Draws nothing here; in Unity the ray appears in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(object message, LogType type)
		{
			Exception e = message as Exception;
			string text = e != null ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null";
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else Console.Error.WriteLine(type + ": " + (e != null ? e.ToString() : text));
			Application.Report(text, () => e != null ? e.StackTrace ?? "" : Environment.StackTrace, type);
		}
	}
}
