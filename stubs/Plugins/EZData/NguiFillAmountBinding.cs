// Stands in for EZData's NguiFillAmountBinding: shows the bound number as the fillAmount of this object's UISprite.
using UnityEngine;

public class NguiFillAmountBinding : NguiBaseBinding
{
	protected UISprite _UiSpriteReceiver;

	public virtual void Awake()
	{
		_UiSpriteReceiver = GetComponent<UISprite>();
	}

	protected override void ApplyBoundValue(object value)
	{
		ApplyNewCustomBoundsValue(System.Convert.ToDouble(value));
	}

	protected virtual void ApplyNewCustomBoundsValue(double val)
	{
		if (_UiSpriteReceiver != null)
			_UiSpriteReceiver.fillAmount = (float)val;
	}
}
