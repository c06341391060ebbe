/*
 * Holds the state of the wave-mode weapon-swap panel: the chosen row's icon, names, index and
 * owned flag, a buy cost and icon, and the list of rows. OnShow(true) rebuilds ItemList from the
 * profile's fight slots and opens the window. ChangeItemInfo.OnChange then copies one row into the
 * Select fields, and OnBtnChange hands SelectItemIndex to the player's FPS layer before closing
 * through OnShow(false).
 */
using EZData;
using CALVEFEN;

/// <summary>
/// Wave mode's weapon-swap panel, opened between rounds. ChangeItemInfo.OnChange copies the chosen
/// row here.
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

    /// <summary>
    /// The rows: the weapons of the profile's fight slots, in the order the FPS layer holds them.
    /// </summary>
    private readonly Collection<ChangeItemInfo> _itemList = new Collection<ChangeItemInfo>();
    public Collection<ChangeItemInfo> ItemList
    {
        get { return _itemList; }
    }

    /// <summary>
    /// Showing the panel lists the rows again.
    /// </summary>
    public void OnShow(bool bShow)
    {
        if (bShow)
        {
            // The list is cleared first so that showing the panel again does not append a second
            // copy of every row.
            ItemList.Clear();
            PlayerProfile profile = GameApp.Instance.Profile;
            // A slot whose item is not a WeaponItem, an empty one included, gives null from the as
            // cast and is skipped, so there can be fewer rows than FightSelect.Length.
            for (int i = 0; i < profile.FightSelect.Length; i++)
            {
                WeaponItem item = profile.GetSelectFightItem(i) as WeaponItem;
                if (item != null)
                {
                    // WeaponIndex takes ItemList.Count before the Add, which is the row's own
                    // position in the list and not the slot number i. With slots 0 to 2 where slot
                    // 1 holds no weapon, the rows get indices 0 and 1 from slots 0 and 2.
                    // OwnedFlag is always true for these rows.
                    ItemList.Add(new ChangeItemInfo { Name = item.Name, FactName = item.LocName, Icon = item.Image, Rank = item.Rank, OwnedFlag = true, WeaponIndex = ItemList.Count });
                }
            }
            // The same window name is used with true as the last argument here and false in the
            // else branch, so that argument follows bShow.
            GameUIAPI.ShowWindow("Panel-ChangeWeapon", null, false, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-ChangeWeapon", null, false, false);
        }
    }

    /// <summary>
    /// The panel's button, pressed with the row ChangeItemInfo.OnChange chose: the player draws that
    /// weapon, and the panel closes.
    /// </summary>
    public void OnBtnChange()
    {
        // Without an owned selection nothing is drawn, but the panel still closes. SelectItemIndex
        // goes straight to ChangeWeapon, so it has to be the row position that OnShow assigned.
        if (SelectItemOwnedFlag)
        {
            Level.Instance.Player.FPSLayer.ChangeWeapon(SelectItemIndex);
        }
        OnShow(false);
    }
}
