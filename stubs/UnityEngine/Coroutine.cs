// Stands in for the Unity engine: YieldInstruction, Coroutine and WaitForSeconds.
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

	/// <summary>A running routine; a yielded IEnumerator runs nested inside it, anything but WaitForSeconds waits one frame.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_methodName;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		float m_resumeTime;
		int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		internal bool Ready => m_frame < Time.frameCount && Time.time >= m_resumeTime;

		/// <summary>Runs the routine up to its next yield and records when it may go on.</summary>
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
					m_done = m_stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					m_stack.Push(nested);
					continue;
				}
				m_frame = Time.frameCount;
				m_resumeTime = top.Current is WaitForSeconds ws ? Time.time + ws.m_seconds : 0f;
				return;
			}
		}
	}
}
