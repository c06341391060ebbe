using EZData;

/// <summary>
/// Wave mode's weapon-swap panel. ChangeItemInfo.OnChange copies the chosen row here.
/// </summary>
public class WaveChangeWeaponUi : Context
{
    private readonly Property<string> _privateSelectItemIconProperty = new Property<string>();
    public Property<string> SelectItemIconProperty
    {
        get { return _privateSelectItemIconProperty; }
    }
    public string SelectItemIcon
    {
        set { this.SelectItemIconProperty.SetValue(value); }
        get { return this.SelectItemIconProperty.GetValue(); }
    }

    private readonly Property<string> _privateSelectItemNameProperty = new Property<string>();
    public Property<string> SelectItemNameProperty
    {
        get { return _privateSelectItemNameProperty; }
    }
    public string SelectItemName
    {
        set { this.SelectItemNameProperty.SetValue(value); }
        get { return this.SelectItemNameProperty.GetValue(); }
    }

    private readonly Property<string> _privateSelectItemFactNameProperty = new Property<string>();
    public Property<string> SelectItemFactNameProperty
    {
        get { return _privateSelectItemFactNameProperty; }
    }
    public string SelectItemFactName
    {
        set { this.SelectItemFactNameProperty.SetValue(value); }
        get { return this.SelectItemFactNameProperty.GetValue(); }
    }

    private readonly Property<int> _privateSelectItemIndexProperty = new Property<int>();
    public Property<int> SelectItemIndexProperty
    {
        get { return _privateSelectItemIndexProperty; }
    }
    public int SelectItemIndex
    {
        set { this.SelectItemIndexProperty.SetValue(value); }
        get { return this.SelectItemIndexProperty.GetValue(); }
    }

    private readonly Property<int> _privateItemBuyCostProperty = new Property<int>();
    public Property<int> ItemBuyCostProperty
    {
        get { return _privateItemBuyCostProperty; }
    }
    public int ItemBuyCost
    {
        set { this.ItemBuyCostProperty.SetValue(value); }
        get { return this.ItemBuyCostProperty.GetValue(); }
    }

    private readonly Property<string> _privateItemBuyIconProperty = new Property<string>();
    public Property<string> ItemBuyIconProperty
    {
        get { return _privateItemBuyIconProperty; }
    }
    public string ItemBuyIcon
    {
        set { this.ItemBuyIconProperty.SetValue(value); }
        get { return this.ItemBuyIconProperty.GetValue(); }
    }

    private readonly Property<bool> _privateSelectItemOwnedFlagProperty = new Property<bool>();
    public Property<bool> SelectItemOwnedFlagProperty
    {
        get { return _privateSelectItemOwnedFlagProperty; }
    }
    public bool SelectItemOwnedFlag
    {
        set { this.SelectItemOwnedFlagProperty.SetValue(value); }
        get { return this.SelectItemOwnedFlagProperty.GetValue(); }
    }

    public void OnShow(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-ChangeWeapon", null, false, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-ChangeWeapon", null, false, false);
        }
    }
}
