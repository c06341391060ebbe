// Stands in for EZData's NguiTextBinding: shows the bound value as the text of this object's UILabel.
using UnityEngine;

public class NguiTextBinding : NguiBaseBinding
{
	protected UILabel _UiLabelReceiver;

	public virtual void Awake()
	{
		_UiLabelReceiver = GetComponent<UILabel>();
	}

	/// <summary>
	/// A plain label changes only when the value does; subclasses animate the text here.
	/// </summary>
	protected virtual void Update()
	{
	}

	protected override void ApplyBoundValue(object value)
	{
		ApplyNewValue(value == null ? string.Empty : value.ToString());
	}

	protected virtual void ApplyNewValue(string newValue)
	{
		if (_UiLabelReceiver != null)
			_UiLabelReceiver.text = newValue;
	}
}
