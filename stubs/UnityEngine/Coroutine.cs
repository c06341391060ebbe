// Stands in for the Unity engine: YieldInstruction, Coroutine and the wait instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Time, EndOfFrame, FixedUpdate, Other }

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal Wait m_wait;
		internal float m_resumeTime;
		internal int m_frame;
		internal Coroutine m_awaited;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		/// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
		internal void Step()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) Finish();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					m_stack.Push(nested);
					continue;
				}
				m_frame = Time.frameCount;
				m_awaited = y as Coroutine;
				if (y is WaitForSeconds ws)
				{
					m_wait = Wait.Time;
					m_resumeTime = Time.time + ws.m_seconds;
				}
				else m_wait = y is WaitForEndOfFrame ? Wait.EndOfFrame : y is WaitForFixedUpdate ? Wait.FixedUpdate : m_awaited != null ? Wait.Other : Wait.Frame;
				return;
			}
		}

		void Finish()
		{
			m_done = true;
			foreach (Coroutine c in Scene.s_coroutines.ToArray())
				if (!c.m_done && c.m_awaited == this) c.Step();
		}

		internal bool Ready(Wait phase)
		{
			switch (m_wait)
			{
				case Wait.Frame: return phase == Wait.Frame && m_frame < Time.frameCount;
				case Wait.Time: return phase == Wait.Frame && m_frame < Time.frameCount && Time.time >= m_resumeTime;
				case Wait.Other: return phase == Wait.Frame && m_awaited.m_done;
				default: return phase == m_wait;
			}
		}
	}
}
