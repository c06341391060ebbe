// Stands in for EZData's NguiBaseBinding: binds a context property, found by Path, to a widget.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using EZData;

/// <summary>
/// Path "Score" reads the member "ScoreProperty" of the context of the nearest NguiRootContext above.
/// In "A.B.Score", A and B name members that hold a Context (or "AProperty" holding a Property whose
/// value is a Context); a change of such a property re-binds the path.
/// </summary>
public abstract class NguiBaseBinding : MonoBehaviour
{
	public string Path;

	private Context m_context;
	private IBoundProperty m_property;
	private readonly List<IBoundProperty> m_links = new List<IBoundProperty>();

	/// <summary>
	/// Shows the bound value on the widget.
	/// </summary>
	protected abstract void ApplyBoundValue(object value);

	void Start()
	{
		NguiRootContext root = FindRoot();
		if (root != null && root.Context != null)
			Bind(root.Context);
	}

	void OnDestroy()
	{
		Unbind();
	}

	internal NguiRootContext FindRoot()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			NguiRootContext root = t.GetComponent<NguiRootContext>();
			if (root != null)
				return root;
		}
		return null;
	}

	internal void Bind(Context context)
	{
		Unbind();
		m_context = context;
		if (string.IsNullOrEmpty(Path))
			return;
		string[] parts = Path.Split('.');
		object node = context;
		for (int i = 0; i < parts.Length - 1 && node != null; i++)
		{
			object member = GetMember(node, parts[i]) ?? GetMember(node, parts[i] + "Property");
			IBoundProperty link = member as IBoundProperty;
			if (link != null)
			{
				link.OnChange += Rebind;
				m_links.Add(link);
				member = link.Value;
			}
			node = member as Context;
		}
		if (node == null)
			return;
		m_property = GetMember(node, parts[parts.Length - 1] + "Property") as IBoundProperty;
		if (m_property == null)
			return;
		m_property.OnChange += OnValueChange;
		OnValueChange();
	}

	private void Unbind()
	{
		foreach (IBoundProperty link in m_links)
			link.OnChange -= Rebind;
		m_links.Clear();
		if (m_property != null)
			m_property.OnChange -= OnValueChange;
		m_property = null;
	}

	private void Rebind()
	{
		Bind(m_context);
	}

	private void OnValueChange()
	{
		ApplyBoundValue(m_property.Value);
	}

	private static object GetMember(object owner, string name)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
		PropertyInfo property = owner.GetType().GetProperty(name, flags);
		if (property != null)
			return property.GetValue(owner, null);
		FieldInfo field = owner.GetType().GetField(name, flags);
		return field != null ? field.GetValue(owner) : null;
	}
}
