/*
 * Binding context for the opening window: Show opens or hides "Panel-Opening", and Frame reads and
 * writes a bindable texture through its backing Property.
 */
using EZData;
using UnityEngine;
public class OpenContext : Context
{
	/// <summary>
	/// The view model argument is not used.
	/// </summary>
	public OpenContext(ViewModel viewModel)
	{
	}

	public void Show(bool bShow)
	{
		if (bShow)
		{
			GameUIAPI.ShowWindow("Panel-Opening", null, false, true);
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-Opening", null, false, false);
		}
	}

	public Property<Texture2D> FrameProperty
	{
		get
		{
			return this._privateFrameProperty;
		}
	}

	public Texture2D Frame
	{
		get
		{
			return this.FrameProperty.GetValue();
		}
		set
		{
			this.FrameProperty.SetValue(value);
		}
	}

	
	private readonly Property<Texture2D> _privateFrameProperty = new Property<Texture2D>();
}
