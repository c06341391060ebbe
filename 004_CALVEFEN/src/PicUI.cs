/*
 * Binding context for the "Panel-tutorial" window. OnShow opens or hides it. Five bindable values
 * (background, head image, name text, content text and tip visibility) each wrap a Property field.
 * Each plain accessor goes through its Property's GetValue and SetValue, so a value set on the
 * accessor lands in the same object the UI binds to.
 */
using EZData;
using UnityEngine;
public class PicUI : Context
{
	/// <summary>
	/// The view model argument is not used.
	/// </summary>
	public PicUI(ViewModelInGame viewModel)
	{
	}

	public void OnShow(bool bShow)
	{
		if (bShow)
		{
			// Both branches pass the same arguments except the last, which chooses show or hide.
			GameUIAPI.ShowWindow("Panel-tutorial", null, false, true);
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-tutorial", null, false, false);
		}
	}

	public void OnHandle()
	{
	}

	public Property<Texture2D> BgProperty
	{
		get
		{
			return this._privateBgProperty;
		}
	}

	public Texture2D Bg
	{
		get
		{
			return this.BgProperty.GetValue();
		}
		set
		{
			this.BgProperty.SetValue(value);
		}
	}

	public Property<Texture2D> HeadImageProperty
	{
		get
		{
			return this._privateHeadImageProperty;
		}
	}

	public Texture2D HeadImage
	{
		get
		{
			return this.HeadImageProperty.GetValue();
		}
		set
		{
			this.HeadImageProperty.SetValue(value);
		}
	}

	public Property<string> LocNameProperty
	{
		get
		{
			return this._privateLocNameProperty;
		}
	}

	public string LocName
	{
		get
		{
			return this.LocNameProperty.GetValue();
		}
		set
		{
			this.LocNameProperty.SetValue(value);
		}
	}

	public Property<string> contentProperty
	{
		get
		{
			return this._privatecontentProperty;
		}
	}

	public string content
	{
		get
		{
			return this.contentProperty.GetValue();
		}
		set
		{
			this.contentProperty.SetValue(value);
		}
	}

	public Property<bool> TipShowProperty
	{
		get
		{
			return this._privateTipShowProperty;
		}
	}

	public bool TipShow
	{
		get
		{
			return this.TipShowProperty.GetValue();
		}
		set
		{
			this.TipShowProperty.SetValue(value);
		}
	}

	/// <summary>
	/// These fields are readonly, so the Property instances handed out for binding are never
	/// replaced; only the values they hold change.
	/// </summary>
	private readonly Property<Texture2D> _privateBgProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateHeadImageProperty = new Property<Texture2D>();

	private readonly Property<string> _privateLocNameProperty = new Property<string>();

	private readonly Property<string> _privatecontentProperty = new Property<string>();

	private readonly Property<bool> _privateTipShowProperty = new Property<bool>();
}
