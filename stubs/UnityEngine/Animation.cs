// Stands in for the Unity engine: legacy Animation, its states and clips; a state plays for its clip's length in game time and poses nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	/// <summary>A blank clip; Resources.Load gives one for art. Its length may be set, and is 1 s by default.</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		public AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length => clip != null ? clip.length : 0f;

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal bool Loops => clip != null && clip.wrapMode == WrapMode.Loop;

		public void AddMixingTransform(Transform mix) { }

		/// <summary>As Unity's TrackedReference: true while the state exists.</summary>
		public static implicit operator bool(AnimationState state) => state != null;
	}

	/// <summary>Clips come from m_Animation (the default clip) and m_Animations, as Unity serialises them, and from AddClip.</summary>
	public class Animation : MonoBehaviour
	{
		AnimationClip m_Animation;
		AnimationClip[] m_Animations;
		bool m_PlayAutomatically = true;

		/// <summary>Runtime states, left out when the component is cloned (the clone builds its own from the clips).</summary>
		sealed class StateSet
		{
			internal readonly List<AnimationState> States = new List<AnimationState>();
			internal readonly List<AnimationState> Queue = new List<AnimationState>();
		}

		StateSet m_Set;

		public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

		StateSet Set
		{
			get
			{
				if (m_Set == null)
				{
					m_Set = new StateSet();
					if (m_Animation != null)
					{
						AddClip(m_Animation, m_Animation.name);
					}
					foreach (AnimationClip c in m_Animations ?? new AnimationClip[0])
					{
						if (c != null && this[c.name] == null)
						{
							AddClip(c, c.name);
						}
					}
				}
				return m_Set;
			}
		}

		List<AnimationState> States => Set.States;
		List<AnimationState> Queue => Set.Queue;

		public AnimationState this[string name] => States.Find(s => s.name == name);

		public bool isPlaying => States.Exists(s => s.enabled);

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States.Add(new AnimationState(clip, newName));
		}

		public void RemoveClip(AnimationClip clip)
		{
			States.RemoveAll(s => s.clip == clip);
		}

		public void RemoveClip(string clipName)
		{
			States.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name) => this[name]?.clip;

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState s in States)
			{
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer))
				{
					Stop(s);
				}
			}
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			Play(animation, mode);
		}

		/// <summary>Starts the state once every other state has stopped.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[animation];
			if (state != null && !isPlaying)
			{
				Play(animation, mode);
			}
			else if (state != null && !Queue.Contains(state))
			{
				Queue.Add(state);
			}
			return state;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.time = 0f;
			}
		}

		/// <summary>Would pose the objects at the enabled states' times; nothing is drawn.</summary>
		public void Sample() { }

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		void Start()
		{
			if (m_PlayAutomatically && m_Animation != null)
			{
				Play(m_Animation.name);
			}
		}

		void Update()
		{
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.enabled)
				{
					continue;
				}
				s.time += Time.deltaTime * s.speed;
				if (!s.Loops && s.time >= s.length)
				{
					Stop(s);
				}
			}
			if (Queue.Count > 0 && !isPlaying)
			{
				AnimationState next = Queue[0];
				Queue.RemoveAt(0);
				if (States.Contains(next))
				{
					Play(next.name, PlayMode.StopSameLayer);
				}
			}
		}
	}
}
