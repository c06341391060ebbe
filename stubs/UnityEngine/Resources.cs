// Stands in for the Unity engine: Resources and TextAsset (text files, prefab descriptions, art placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; } = "";

		internal static TextAsset FromFile(string file)
		{
			return new TextAsset { text = File.ReadAllText(file, Encoding.UTF8), name = Path.GetFileNameWithoutExtension(file) };
		}
	}

	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		/// <summary>Where Load looks: the Resources folder next to the running program unless the host sets another.</summary>
		internal static string Root => EngineHost.ResourcesRoot ?? Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>A prefab description (path.xml whose root is a GameObject) for GameObject and component types, a text file for TextAsset,
		/// a blank named placeholder for other asset types; untyped, a prefab, else a text file, else a blank texture (art). Each asset is loaded once.</summary>
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (s_cache.TryGetValue(key, out Object cached)) return cached;
			Object result;
			string prefabFile = Path.Combine(Root, path + ".xml");
			bool wantsText = type == typeof(TextAsset);
			if (!wantsText && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && PrefabLoader.IsPrefab(prefabFile))
			{
				string prefabKey = typeof(GameObject).FullName + ":" + path;
				if (!s_cache.TryGetValue(prefabKey, out Object prefab)) s_cache[prefabKey] = prefab = PrefabLoader.Load(prefabFile);
				result = type == typeof(Object) || type == typeof(GameObject) ? prefab : ((GameObject)prefab).GetComponent(type);
			}
			else if (wantsText || type == typeof(Object))
			{
				string file = Array.Find(s_textExtensions, ext => File.Exists(Path.Combine(Root, path + ext)));
				result = file != null ? TextAsset.FromFile(Path.Combine(Root, path + file)) : wantsText ? null : new Texture2D { name = Path.GetFileName(path) };
			}
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				result = (Object)Activator.CreateInstance(type, true);
				result.name = Path.GetFileName(path);
			}
			else result = null;
			if (result != null) s_cache[key] = result;
			return result;
		}

		internal static void ClearCache() { s_cache.Clear(); }
	}
}
