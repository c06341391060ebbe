// Stands in for the iTween plug-in: MoveTo, MoveBy, ScaleTo and RotateBy over game time, with onupdate/oncomplete sent by SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component to the target, which animates it and removes itself at the end
/// (or repeats, for looptype loop/pingPong). Keys are read case-insensitively: position, islocal, scale,
/// amount, x/y/z, time (default 1), delay, easetype (default easeOutExpo), looptype, onupdate,
/// oncomplete and their ...target (default the target) and ...params.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutExpo,
		easeInOutExpo,
		easeInOutBack,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	private enum Kind
	{
		Move,
		Scale,
		Rotate,
	}

	private Hashtable m_args;
	private Kind m_kind;
	private bool m_by;
	private bool m_local;
	private float m_time;
	private float m_delay;
	private EaseType m_ease;
	private LoopType m_loop;
	private bool m_started;
	private bool m_reverse;
	private float m_elapsed;
	private Vector3 m_from;
	private Vector3 m_to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, false);
	}

	/// <summary>
	/// Moves by amount (or x/y/z) along the target's own axes.
	/// </summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, true);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, false);
	}

	/// <summary>
	/// Rotates by amount (or x/y/z) in whole turns, so 0.25 is 90 degrees.
	/// </summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate, true);
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind, bool by)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args)
			a[((string)e.Key).ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.m_args = a;
		tween.m_kind = kind;
		tween.m_by = by;
		tween.m_local = a.Contains("islocal") && (bool)a["islocal"];
		tween.m_time = a.Contains("time") ? Convert.ToSingle(a["time"]) : 1f;
		tween.m_delay = a.Contains("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		tween.m_ease = a.Contains("easetype") ? ToEnum<EaseType>(a["easetype"]) : EaseType.easeOutExpo;
		tween.m_loop = a.Contains("looptype") ? ToEnum<LoopType>(a["looptype"]) : LoopType.none;
	}

	private static T ToEnum<T>(object value)
	{
		return value is string ? (T)Enum.Parse(typeof(T), (string)value, true) : (T)value;
	}

	void Update()
	{
		if (m_delay > 0f)
		{
			m_delay -= Time.deltaTime;
			return;
		}
		if (!m_started)
		{
			m_started = true;
			m_from = Current();
			m_to = Target();
		}
		m_elapsed += Time.deltaTime;
		float t = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		float f = Ease(m_ease, m_reverse ? 1f - t : t);
		Apply(m_from + (m_to - m_from) * f);
		Send("onupdate");
		if (t < 1f)
			return;
		Send("oncomplete");
		if (m_loop == LoopType.none)
		{
			Destroy(this);
			return;
		}
		if (m_loop == LoopType.pingPong)
			m_reverse = !m_reverse;
		m_elapsed = 0f;
	}

	private Vector3 Current()
	{
		if (m_kind == Kind.Scale)
			return transform.localScale;
		if (m_kind == Kind.Rotate)
			return transform.localEulerAngles;
		return m_local ? transform.localPosition : transform.position;
	}

	private void Apply(Vector3 value)
	{
		if (m_kind == Kind.Scale)
			transform.localScale = value;
		else if (m_kind == Kind.Rotate)
			transform.localEulerAngles = value;
		else if (m_local)
			transform.localPosition = value;
		else
			transform.position = value;
	}

	/// <summary>
	/// The end value: for the "To" calls the given vector with any x/y/z over it (unset axes keep their
	/// current value); for the "By" calls the start plus the amount.
	/// </summary>
	private Vector3 Target()
	{
		string key = m_by ? "amount" : (m_kind == Kind.Scale ? "scale" : "position");
		Vector3 v = m_by ? Vector3.zero : m_from;
		if (m_args.Contains(key))
			v = (Vector3)m_args[key];
		if (m_args.Contains("x"))
			v.x = Convert.ToSingle(m_args["x"]);
		if (m_args.Contains("y"))
			v.y = Convert.ToSingle(m_args["y"]);
		if (m_args.Contains("z"))
			v.z = Convert.ToSingle(m_args["z"]);
		if (!m_by)
			return v;
		if (m_kind == Kind.Rotate)
			return m_from + v * 360f;
		return m_from + transform.rotation * v;
	}

	private void Send(string key)
	{
		if (!m_args.Contains(key))
			return;
		GameObject target = m_args[key + "target"] as GameObject;
		if (target == null)
			target = gameObject;
		object param = m_args[key + "params"];
		if (param != null)
			target.SendMessage((string)m_args[key], param, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage((string)m_args[key], SendMessageOptions.DontRequireReceiver);
	}

	private static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f)
					return t;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, 10f - 20f * t);
			case EaseType.easeInOutBack:
				const float s = 1.70158f * 1.525f;
				t *= 2f;
				if (t < 1f)
					return 0.5f * t * t * ((s + 1f) * t - s);
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			default:
				return t;
		}
	}
}
