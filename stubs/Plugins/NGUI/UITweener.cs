// Stands in for NGUI's UITweener: the base of the tweens, advancing by game time each frame and running onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool m_started;
	private float m_startTime;
	private float m_factor;
	private float m_amountPerDelta = 1f;

	/// <summary>
	/// Share of the tween done per second; negative while playing in reverse.
	/// </summary>
	private float amountPerDelta
	{
		get
		{
			float amount = duration > 0f ? 1f / duration : 1000f;
			return m_amountPerDelta < 0f ? -amount : amount;
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		if (!m_started)
		{
			m_started = true;
			m_startTime = Time.time + delay;
		}
		if (Time.time < m_startTime)
			return;

		float amount = amountPerDelta;
		m_factor += amount * Time.deltaTime;
		if (style == Style.Loop)
		{
			if (m_factor > 1f)
				m_factor -= Mathf.Floor(m_factor);
		}
		else if (style == Style.PingPong)
		{
			if (m_factor > 1f)
			{
				m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
				m_amountPerDelta = -amount;
			}
			else if (m_factor < 0f)
			{
				m_factor = -m_factor;
				m_factor -= Mathf.Floor(m_factor);
				m_amountPerDelta = -amount;
			}
		}

		if (style == Style.Once && (duration == 0f || m_factor > 1f || m_factor < 0f))
		{
			m_factor = Mathf.Clamp01(m_factor);
			Sample(m_factor, true);
			EventDelegate.Execute(onFinished);
			// A callback may have started the tween again; otherwise it stops at its end.
			if (duration == 0f || (m_factor == 1f && amountPerDelta > 0f) || (m_factor == 0f && amountPerDelta < 0f))
				enabled = false;
		}
		else
		{
			Sample(m_factor, false);
		}
	}

	/// <summary>
	/// Applies the tween at factor (0 = from, 1 = to), eased by method.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut)
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut)
			val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	public void Play()
	{
		Play(true);
	}

	/// <summary>
	/// Plays toward "to" (forward) or back toward "from", from wherever the tween is now.
	/// </summary>
	public void Play(bool forward)
	{
		m_amountPerDelta = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Puts the tween back at the start of its current direction and waits its delay again.
	/// </summary>
	public void Reset()
	{
		m_started = false;
		m_factor = m_amountPerDelta < 0f ? 1f : 0f;
		Sample(m_factor, false);
	}

	/// <summary>
	/// The tween of type T on go (added when missing), restarted forward once over duration.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.m_started = false;
		comp.duration = duration;
		comp.m_factor = 0f;
		comp.m_amountPerDelta = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
