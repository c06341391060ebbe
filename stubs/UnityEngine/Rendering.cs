// Stands in for the Unity engine: renderers, materials, textures, meshes and lights; they keep the state the code sets and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A blank material: named colours, floats, textures and texture offsets.</summary>
	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		internal Material() { }

		internal Material Instance()
		{
			return new Material
			{
				name = name + " (Instance)",
				m_Colors = new Dictionary<string, Color>(m_Colors),
				m_Floats = new Dictionary<string, float>(m_Floats),
				m_Textures = new Dictionary<string, Texture>(m_Textures),
				m_Offsets = new Dictionary<string, Vector2>(m_Offsets)
			};
		}

		public Color color
		{
			get { return m_Colors.TryGetValue("_Color", out Color c) ? c : Color.white; }
			set { m_Colors["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get { return m_Textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
			set { m_Textures["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 GetTextureOffset(string propertyName) => m_Offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
	}

	/// <summary>A blank texture; Resources.Load gives one for art.</summary>
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	/// <summary>Materials come from m_Materials (one blank material by default); material/materials hand out this renderer's own copies, as Unity does.</summary>
	public class Renderer : Component
	{
		Material[] m_Materials = { new Material() };
		/// <summary>Set once m_Materials holds this renderer's own copies; a clone leaves it unset and copies again.</summary>
		object m_Instanced;
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		Material[] Instanced()
		{
			if (m_Instanced == null)
			{
				m_Instanced = new object();
				m_Materials = Array.ConvertAll(m_Materials, m => m != null ? m.Instance() : null);
			}
			return m_Materials;
		}

		public Material material
		{
			get { Material[] a = Instanced(); return a.Length > 0 ? a[0] : null; }
			set { materials = new[] { value }; }
		}

		public Material[] materials
		{
			get { return (Material[])Instanced().Clone(); }
			set
			{
				m_Materials = (Material[])value.Clone();
				m_Instanced = new object();
			}
		}

		/// <summary>The box of a unit mesh under this transform's scale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Transform m_RootBone;

		public Transform rootBone { get { return m_RootBone; } set { m_RootBone = value; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}
	}

	public class Light : Behaviour
	{
	}
}
