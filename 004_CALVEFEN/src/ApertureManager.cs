using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the scene's in-game shows (stories, elite introductions): each is a child object named
/// after the show, which turns itself off when it is over.
/// </summary>
public class ApertureManager : MonoBehaviour
{
	public static ApertureManager Instance { get; private set; }

	private List<KeyValuePair<GameObject, Action>> m_playing = new List<KeyValuePair<GameObject, Action>>();

	void Awake()
	{
		if (Instance != null)
		{
			Debuger.LogError("ApertureManager More than one!");
		}
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Play(string name)
	{
		Play(name, null);
	}

	/// <summary>
	/// onFinish runs when the show is over; a show the scene lacks is over at once.
	/// </summary>
	public void Play(string name, Action onFinish)
	{
		Transform show = transform.Find(name);
		if (show == null)
		{
			if (onFinish != null)
			{
				onFinish();
			}
			return;
		}
		show.gameObject.SetActive(true);
		m_playing.Add(new KeyValuePair<GameObject, Action>(show.gameObject, onFinish));
	}

	void Update()
	{
		foreach (var item in m_playing.ToArray())
		{
			if (!item.Key.activeSelf)
			{
				m_playing.Remove(item);
				if (item.Value != null)
				{
					item.Value();
				}
			}
		}
	}
}
