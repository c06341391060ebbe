// Stands in for NGUI's EventDelegate: a callback, or a method named on a target, kept in lists that widgets run.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;

	private readonly Callback m_callback;

	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	/// <summary>
	/// The form a scene or prefab wires: the method is found on target by name when run.
	/// </summary>
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (m_callback != null)
			m_callback();
		else if (target != null && !string.IsNullOrEmpty(methodName))
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			target.GetType().GetMethod(methodName, flags, null, System.Type.EmptyTypes, null).Invoke(target, null);
		}
	}

	/// <summary>
	/// Runs each delegate once; a callback may change the list (Set, Add) while it runs.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			del.Execute();
			if (i < list.Count && list[i] == del)
				i++;
			else
				break;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	/// <summary>
	/// Adds the callback unless the list already holds it.
	/// </summary>
	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate del in list)
		{
			if (del.m_callback == callback)
				return;
		}
		list.Add(new EventDelegate(callback));
	}
}
