// Stands in for the Unity engine: Application, LogType and the log callback.
namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_logCallback;
		static bool s_reporting;

		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;

		public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }

		/// <summary>Hands a log entry to the registered callback; entries logged by the callback itself are not handed back.</summary>
		internal static void Report(string condition, System.Func<string> stackTrace, LogType type)
		{
			if (s_logCallback == null || s_reporting) return;
			s_reporting = true;
			try
			{
				s_logCallback(condition, stackTrace(), type);
			}
			finally
			{
				s_reporting = false;
			}
		}

		/// <summary>Leaves the scene: every root object not marked DontDestroyOnLoad is destroyed at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in Scene.s_objects.ToArray())
				if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad) Object.Destroy(go);
			loadedLevelName = name;
		}

		/// <summary>No player to quit; the host's loop decides when to stop.</summary>
		public static void Quit() { Debug.Log("Application.Quit"); }

		public static void OpenURL(string url) { }

		internal static void Reset()
		{
			s_logCallback = null;
			loadedLevelName = "";
			systemLanguage = SystemLanguage.English;
		}
	}
}
