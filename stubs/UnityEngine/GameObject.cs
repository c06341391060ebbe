// Stands in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_inScene;
		internal bool m_dontDestroyOnLoad;
		string m_tag = "Untagged";
		readonly Transform m_transform;

		public GameObject() : this("New Game Object", true) { }
		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>inScene is false for prefabs: they get no messages and are not found until cloned.</summary>
		internal GameObject(string name, bool inScene)
		{
			m_name = name;
			m_inScene = inScene;
			if (inScene) Scene.s_objects.Add(this);
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public int layer { get; set; }
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }

		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			List<KeyValuePair<GameObject, bool>> before = Scene.ActiveStates(this);
			m_activeSelf = value;
			Scene.ApplyActiveChanges(before);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (m_inScene && activeInHierarchy) Scene.Activate(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => m_components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => m_components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

		public T GetComponentInChildren<T>()
		{
			List<Component> l = new List<Component>();
			Scene.Collect(this, typeof(T), false, true, l);
			return l.Count > 0 ? (T)(object)l[0] : default;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Scene.Collect(this, typeof(T), includeInactive, false, l);
			return l.ConvertAll(c => (T)(object)c).ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the method of that name (any access, no or one parameter) on every MonoBehaviour of the object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Scene.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active object by name, or by path ("a/b", "/root/child").</summary>
		public static GameObject Find(string name)
		{
			bool path = name.IndexOf('/') >= 0;
			return Scene.s_objects.Find(go => !go.m_destroyed && go.activeInHierarchy && (path ? Scene.MatchesPath(go.transform, name) : go.m_name == name));
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Scene.s_objects.FindAll(go => !go.m_destroyed && go.m_tag == tag && go.activeInHierarchy).ToArray();

		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
	}
}
