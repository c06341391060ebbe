// Stands in for EZData's NguiBooleanBinding: shows (true) or hides (false) the widgets on and under this object.
using UnityEngine;

public class NguiBooleanBinding : NguiBaseBinding
{
	private UIWidget[] m_widgets;

	public virtual void Awake()
	{
		m_widgets = GetComponentsInChildren<UIWidget>(true);
	}

	protected override void ApplyBoundValue(object value)
	{
		ApplyNewValue(System.Convert.ToBoolean(value));
	}

	protected virtual void ApplyNewValue(bool newValue)
	{
		if (m_widgets == null)
			return;
		foreach (UIWidget widget in m_widgets)
			widget.enabled = newValue;
	}
}
