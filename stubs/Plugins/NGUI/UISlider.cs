// Stands in for NGUI's UISlider: a 0..1 value that runs onChange, with UISlider.current set, when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public static UISlider current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float m_value = 1f;

	public float value
	{
		get { return m_value; }
		set
		{
			value = Mathf.Clamp01(value);
			if (m_value == value)
				return;
			m_value = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
