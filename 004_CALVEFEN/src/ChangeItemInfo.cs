/*
 * Holds the bindable values for one entry of the weapon change menu and, when that entry is
 * chosen, copies them into the menu's shared selection state. Each value lives in an
 * EZData.Property so bound widgets can follow it, and a plain C# property wraps its GetValue and
 * SetValue for use from code. OnChange reads those values and writes them to the
 * wavechangeweaponMenu context reached through Level.Instance. It then sends OnClick to a button
 * widget on the change-weapon panel.
 */
using UnityEngine;

public class ChangeItemInfo : EZData.Context
{

	/// <summary>
	/// The fields are readonly, so each binding object stays the same for the context's lifetime;
	/// only the values inside change, through SetValue.
	/// </summary>
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateFactNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateCoinIconProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateLabelShowProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateOwnedFlagProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool>_privateIsShowCoinIconProperty = new EZData.Property<bool>();
	private readonly EZData.Property<float>_privateRankProperty = new EZData.Property<float>();
	private readonly EZData.Property<PropertyInfoEx>_privatePropInfoProperty = new EZData.Property<PropertyInfoEx>();
	/// <summary>
	/// These accessors hand out the Property objects themselves for binding; the matching plain
	/// properties below read and write the values they hold.
	/// </summary>
	public EZData.Property<string> NameProperty
	{
		get { return _privateNameProperty; }
	}

	public EZData.Property<string> FactNameProperty
	{
		get { return _privateFactNameProperty; }
	}
	
	public EZData.Property<string> IconProperty
	{
		get { return _privateIconProperty; }
	}
	
	public EZData.Property<string> CoinIconProperty
	{
		get { return _privateCoinIconProperty; }
	}
	
	public EZData.Property<string> PriceProperty
	{
		get { return _privatePriceProperty; }
	}

	public EZData.Property<string> LabelShowProperty
	{
		get { return _privateLabelShowProperty; }
	}

	public EZData.Property<bool> OwnedFlagProperty
	{
		get { return _privateOwnedFlagProperty; }
	}

	public EZData.Property<bool> IsShowCoinIconProperty
	{
		get { return _privateIsShowCoinIconProperty; }
	}

	public EZData.Property<float> RankProperty
	{
		get { return _privateRankProperty; }
	}
	public EZData.Property<PropertyInfoEx> PropInfoProperty
	{
		get { return _privatePropInfoProperty; }
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();		
		}
		
		set
		{
			NameProperty.SetValue(value);			
		}
	}	

	public string FactName
	{
		get
		{
			return FactNameProperty.GetValue();		
		}
		
		set
		{
			FactNameProperty.SetValue(value);			
		}
	}	
	
	public string Icon
	{
		get
		{
			return IconProperty.GetValue();		
		}
		
		set
		{
			IconProperty.SetValue(value);			
		}
	}	
	
	public string CoinIcon
	{
		get
		{
			return CoinIconProperty.GetValue();		
		}
		
		set
		{
			CoinIconProperty.SetValue(value);			
		}
	}	
	
	public string Price
	{
		get
		{
			return PriceProperty.GetValue();		
		}
		
		set
		{
			PriceProperty.SetValue(value);			
		}
	}

	public string LabelShow
	{
		get
		{
			return LabelShowProperty.GetValue();		
		}
		
		set
		{
			LabelShowProperty.SetValue(value);			
		}
	}
	public bool OwnedFlag
	{
		get
		{
			return OwnedFlagProperty.GetValue();		
		}
		
		set
		{
			OwnedFlagProperty.SetValue(value);			
		}
	}

	public bool IsShowCoinIcon
	{
		get
		{
			return IsShowCoinIconProperty.GetValue();		
		}
		
		set
		{
			IsShowCoinIconProperty.SetValue(value);			
		}
	}

	public float Rank
	{
		get
		{
			return RankProperty.GetValue();		
		}
		
		set
		{
			RankProperty.SetValue(value);			
		}
	}
	public PropertyInfoEx PropInfoS
	{
		get
		{
			return PropInfoProperty.GetValue();		
		}
		
		set
		{
			PropInfoProperty.SetValue(value);			
		}
	}
	/// <summary>
	/// Plain field, not an EZData.Property, so setting it raises no binding update; it reaches the
	/// menu only when OnChange copies it.
	/// </summary>
	public int WeaponIndex;
	public void OnChange()
	{
		// Every selection value is written before the click is sent below, so a handler of that
		// click reads the new values.
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.SelectItemIcon = Icon;
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.SelectItemName = Name;
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.SelectItemFactName = FactName;
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.SelectItemIndex = WeaponIndex;
		// A null or empty Price gives a cost of 0. Otherwise int.Parse must succeed: "250" gives
		// 250, while "1,200" or "free" throws FormatException, and the remaining fields and the
		// click are then skipped.
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.ItemBuyCost = ((Price == null)||(Price == string.Empty))?0:int.Parse(Price);
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.ItemBuyIcon = CoinIcon;
		Level.Instance.ViewModelEx.Context.wavechangeweaponMenu.SelectItemOwnedFlag = OwnedFlag;
		var go = GameUIAPI.GetWidget("Panel-ChangeWeapon", "Button");
		
		// DontRequireReceiver means no error is raised if no component on the widget handles
		// OnClick.
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
