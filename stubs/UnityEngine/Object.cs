// Stands in for the Unity engine: Object (names, destruction, cloning, finding).
using System;
using System.Collections.Generic;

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

		public int GetInstanceID() => m_instanceId;

		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object other ? this == other : o == null && m_destroyed;
		public override int GetHashCode() => m_instanceId;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

		public static implicit operator bool(Object o) => !IsNull(o);

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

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
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsNull(obj)) Scene.DestroyNow(obj, true);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) => Scene.Clone(original, null, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Scene.Clone(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Scene.Clone(original, parent, true, position, rotation);
		public static Object Instantiate(Object original, Transform parent) => Scene.Clone(original, parent, false, default, default);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.m_instanceId = ++s_nextId;
			return o;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Scene.FindAll(type)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object[] FindObjectsOfType(Type type) => Scene.FindAll(type).ToArray();

		public static T[] FindObjectsOfType<T>() where T : Object => Scene.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
	}
}
