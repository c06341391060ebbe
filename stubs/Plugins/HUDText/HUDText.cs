// Stands in for the HUD Text kit's HUDText: each Add shows a label under this object that stays, then rises and fades out.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	/// <summary>
	/// Seconds an entry takes to rise and fade after its stay.
	/// </summary>
	private const float FadeTime = 1f;
	/// <summary>
	/// How far an entry rises while it fades.
	/// </summary>
	private const float RiseHeight = 40f;

	private class Entry
	{
		public UILabel Label;
		public float Start;
		public float Stay;
	}

	private readonly List<Entry> m_entries = new List<Entry>();

	/// <summary>
	/// Shows obj (a number rounded to a whole one) for stayDuration seconds before it fades.
	/// </summary>
	public void Add(object obj, float stayDuration)
	{
		GameObject go = new GameObject("HUDText Entry");
		go.layer = gameObject.layer;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		Entry entry = new Entry();
		entry.Label = go.AddComponent<UILabel>();
		entry.Label.text = obj is float || obj is double || obj is int ? Mathf.RoundToInt(System.Convert.ToSingle(obj)).ToString() : obj.ToString();
		entry.Start = Time.time;
		entry.Stay = stayDuration;
		m_entries.Add(entry);
	}

	void Update()
	{
		for (int i = m_entries.Count - 1; i >= 0; i--)
		{
			Entry entry = m_entries[i];
			float k = (Time.time - entry.Start - entry.Stay) / FadeTime;
			if (k <= 0f)
				continue;
			if (k >= 1f)
			{
				Destroy(entry.Label.gameObject);
				m_entries.RemoveAt(i);
				continue;
			}
			entry.Label.transform.localPosition = new Vector3(0f, RiseHeight * k, 0f);
			Color c = entry.Label.color;
			c.a = 1f - k;
			entry.Label.color = c;
		}
	}
}
