using System;
using UnityEngine;

/// <summary>
/// The game's log front: each call goes to Unity's Debug log at the matching level.
/// </summary>
public static class Debuger
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogException(string message, Exception e)
	{
		Debug.LogError(message + ": " + e);
	}
}
