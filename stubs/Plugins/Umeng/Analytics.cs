// Stands in for the Umeng analytics SDK's Umeng.Analytics: prints each custom event it is given.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	/// <summary>
	/// Logs to the Unity console only; the Umeng SDK sends events to its servers.
	/// </summary>
	public static class Analytics
	{
		public static void Event(string eventId)
		{
			Print("Event", eventId);
		}

		public static void Event(string eventId, string label)
		{
			Print("Event", eventId, label);
		}

		public static void Event(string eventId, Dictionary<string, string> attributes)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in attributes)
				pairs.Add(pair.Key + "=" + pair.Value);
			Print("Event", eventId, string.Join(", ", pairs.ToArray()));
		}

		internal static void Print(string name, params object[] values)
		{
			Debug.Log("Umeng " + name + "(" + string.Join(", ", System.Array.ConvertAll(values, v => System.Convert.ToString(v))) + ")");
		}
	}
}
