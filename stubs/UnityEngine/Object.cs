// Stands in for the Unity engine: Object (names, destruction, cloning, finding).
namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_instanceId = ++s_nextId;
		internal string m_name = "";
		internal bool m_destroyed;
		internal bool m_destroyPending;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.m_gameObject, null) ? c.m_gameObject.m_name : m_name; }
			set { if (this is Component c && !ReferenceEquals(c.m_gameObject, null)) c.m_gameObject.m_name = value; else m_name = value; }
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object other ? this == other : o == null && m_destroyed;
		public override int GetHashCode() => m_instanceId;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

		/// <summary>False for null and for objects destroyed at the end of an earlier frame, as Unity's objects compare.</summary>
		public static implicit operator bool(Object o) => !IsNull(o);

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>Destroys the object at the end of the frame, or at the end of the first frame t seconds on.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) Scene.DestroyLater(obj, Time.time + t);
			else if (!obj.m_destroyPending)
			{
				obj.m_destroyPending = true;
				Scene.s_pendingDestroy.Add(obj);
			}
		}

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) => Scene.Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Scene.Clone(original, true, position, rotation);

		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.m_instanceId = ++s_nextId;
			return o;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Scene.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)Scene.FindAll(typeof(T)).Find(o => o != null);
	}
}
