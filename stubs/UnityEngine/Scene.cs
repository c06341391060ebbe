// Stands in for the Unity engine: the scene's object registry, message dispatch, cloning and destruction (internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Object> s_pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, float>> s_timedDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>A type by full or simple name among the loaded assemblies and, failing that, the assemblies they reference.</summary>
		internal static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out Type found)) return found;
			found = SearchType(name);
			if (found == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
					{
						try { Assembly.Load(r); }
						catch (Exception) { }
					}
				found = SearchType(name);
			}
			return s_types[name] = found;
		}

		static Type SearchType(string name)
		{
			Type found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
				{
					if (t.FullName == name) return t;
					if (t.Name == name && found == null) found = t;
				}
			}
			return found;
		}

		/// <summary>A method of that name declared on the type or a base (any access); with oneArg the one-parameter form is preferred.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool oneArg)
		{
			if (s_methods.TryGetValue((type, name, oneArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AllInstance))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1) continue;
					if (found == null || (n == 1) == oneArg) found = m;
				}
			}
			return s_methods[(type, name, oneArg)] = found;
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator routine && mb.m_gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) any |= Call(mb, name, value, value != null);
			return any;
		}

		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.m_destroyed) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_onEnabled && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_gameObject.m_inScene || !mb.m_gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Activate(mb);
			else Disable(mb);
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> l = new List<KeyValuePair<GameObject, bool>>();
			AddStates(root.transform, l);
			return l;
		}

		static void AddStates(Transform t, List<KeyValuePair<GameObject, bool>> l)
		{
			l.Add(new KeyValuePair<GameObject, bool>(t.m_gameObject, t.m_gameObject.activeInHierarchy));
			foreach (Transform c in t.m_children) AddStates(c, l);
		}

		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> p in before)
			{
				GameObject go = p.Key;
				if (!go.m_inScene || go.m_destroyed || go.activeInHierarchy == p.Value) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (!(c is MonoBehaviour mb)) continue;
					if (go.activeInHierarchy) Activate(mb);
					else
					{
						Disable(mb);
						StopCoroutines(mb);
					}
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.m_owner == (object)mb) c.m_done = true;
		}

		internal static void Collect(GameObject go, Type type, bool includeInactive, bool firstOnly, List<Component> l)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_components)
			{
				if (!type.IsInstanceOfType(c)) continue;
				l.Add(c);
				if (firstOnly) return;
			}
			foreach (Transform t in go.transform.m_children)
			{
				Collect(t.m_gameObject, type, includeInactive, firstOnly, l);
				if (firstOnly && l.Count > 0) return;
			}
		}

		internal static bool MatchesPath(Transform t, string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_parent)
				if (t == null || t.m_gameObject.m_name != parts[i]) return false;
			return !rooted || t == null;
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) l.Add(go);
				else l.AddRange(go.m_components.FindAll(c => type.IsInstanceOfType(c) && !c.m_destroyed));
			}
			return l;
		}

		internal static void DestroyLater(Object obj, float time)
		{
			s_timedDestroy.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj, bool callbacks)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.m_gameObject, callbacks);
				foreach (Component c in go.m_components.ToArray()) DestroyComponent(c, callbacks);
				s_objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Asking to destroy a Transform is silently ignored here; Unity also keeps the
				// Transform but logs an error saying to destroy the GameObject instead.
				if (c is Transform) return;
				DestroyComponent(c, callbacks);
				c.m_gameObject.m_components.Remove(c);
			}
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool callbacks)
		{
			if (c is MonoBehaviour mb)
			{
				if (callbacks && mb.m_gameObject.m_inScene)
				{
					Disable(mb);
					if (mb.m_awoken) Call(mb, "OnDestroy");
				}
				StopCoroutines(mb);
			}
			c.m_destroyed = true;
		}

		internal static void ProcessDestroys()
		{
			while (s_pendingDestroy.Count > 0)
			{
				Object[] batch = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o, true);
			}
		}

		/// <summary>Instantiate: a GameObject (or a component's GameObject) is cloned with its children, components and their fields, then woken.</summary>
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_gameObject;
			if (src == null)
			{
				Object copy = original.CloneShallow();
				copy.m_name = original.name + "(Clone)";
				copy.m_destroyPending = false;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
			root.m_name = src.m_name + "(Clone)";
			Transform rt = root.transform;
			rt.m_localPosition = place ? position : src.transform.position;
			rt.m_localRotation = place ? rotation : src.transform.rotation;
			ActivateTree(rt);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_name, true);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			Transform st = src.transform, t = go.transform;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children)
			{
				Transform ct = CloneTree(child.m_gameObject, map).transform;
				ct.m_parent = t;
				t.m_children.Add(ct);
			}
			return go;
		}

		static void ActivateTree(Transform t)
		{
			if (!t.m_gameObject.activeInHierarchy) return;
			foreach (Component c in t.m_gameObject.m_components.ToArray()) Activate(c);
			foreach (Transform child in t.m_children.ToArray()) ActivateTree(child);
		}

		static bool IsCoreType(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

		/// <summary>Copies the component's fields (public and private, down to the engine's core types), remapping references into the cloned tree.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
			// Every field that is not readonly is copied, including private and [NonSerialized]
			// ones. Unity's Instantiate carries over only serialized fields: public or
			// [SerializeField] fields that are not [NonSerialized]. The clone's other fields keep
			// the values its constructor gave them.
			for (Type t = from.GetType(); !IsCoreType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AllInstance))
					if (!f.IsInitOnly && CloneValue(f.GetValue(from), map, 0, out object v)) f.SetValue(to, v);
			}
		}

		/// <summary>The value a clone holds: references into the tree remapped, arrays, lists and [Serializable] classes copied;
		/// false for other classes (dictionaries, delegates…), which keep what the clone's constructor gave them, as Unity's serialiser leaves them.</summary>
		static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out Object m)) result = m;
				return true;
			}
			if (depth > 7) return false;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (CloneValue(a.GetValue(i), map, depth + 1, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
					list.Add(CloneValue(item, map, depth + 1, out object e) ? e : null);
				result = list;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System"))
			{
				// Built by its constructor, as Unity's serialiser does, so fields it doesn't copy keep their initial values.
				object copy = t.GetConstructor(AllInstance, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(AllInstance))
						if (CloneValue(f.GetValue(v), map, depth + 1, out object e)) f.SetValue(copy, e);
				result = copy;
				return true;
			}
			return false;
		}

		/// <summary>Runs the action on each enabled, awoken MonoBehaviour of an active scene object whose Start has (or has not) run.</summary>
		internal static void ForEachBehaviour(Action<MonoBehaviour> action, bool started = true)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_started == started && mb.m_gameObject.activeInHierarchy) action(mb);
			}
		}

		internal static void RunStarts()
		{
			ForEachBehaviour(mb =>
			{
				mb.m_started = true;
				Call(mb, "Start");
			}, false);
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed) c.m_done = true;
				else if (c.Ready) c.Step();
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void RunTimedDestroys()
		{
			foreach (KeyValuePair<Object, float> p in s_timedDestroy.ToArray())
			{
				if (Time.time < p.Value) continue;
				s_timedDestroy.Remove(p);
				Object.Destroy(p.Key);
			}
		}

		internal static void Clear()
		{
			foreach (GameObject go in s_objects.ToArray()) DestroyNow(go, false);
			s_objects.Clear();
			s_pendingDestroy.Clear();
			s_timedDestroy.Clear();
			s_coroutines.Clear();
		}
	}
}
