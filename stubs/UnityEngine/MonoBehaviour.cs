// Stands in for the Unity engine: MonoBehaviour (coroutines, Invoke, print; messages run by Scene/EngineHost).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnabled;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Scene.FindMethod(GetType(), methodName, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return Start((IEnumerator)m.Invoke(this, args), methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Start(routine, null);

		Coroutine Start(IEnumerator routine, string methodName)
		{
			if (!m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Scene.s_coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.m_done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Scene.s_coroutines)
				if (c.m_owner == (object)this && c.m_routine == routine) c.m_done = true;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Scene.s_coroutines)
				if (c.m_owner == (object)this && c.m_methodName == methodName) c.m_done = true;
		}

		public void StopAllCoroutines() { Scene.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { Scene.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scene.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Scene.s_invokes.RemoveAll(i => i.Owner == (object)this); }
		public void CancelInvoke(string methodName) { Scene.s_invokes.RemoveAll(i => i.Owner == (object)this && i.Method == methodName); }
		public bool IsInvoking() => Scene.s_invokes.Exists(i => i.Owner == (object)this);
		public bool IsInvoking(string methodName) => Scene.s_invokes.Exists(i => i.Owner == (object)this && i.Method == methodName);
	}
}
