/*
 * Bound data for the turret selection screen: TurretsSelContext holds the five bar slots, the list
 * of held turrets and the unlock price, and TurretUIItem describes one slot. Its button handlers
 * hold no logic of their own. Each looks up the TurretsSelMenu through the view model and calls
 * it, so that menu must be registered before a button fires.
 */
using EZData;
using UnityEngine;

public class TurretsSelContext : Context
{
    ViewModel _viewModel;
    public TurretsSelContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    /// <summary>
    /// TurretsSelMenu.FillSlots reads and resets slots 0 to 4 by index, so this collection has to
    /// hold five items.
    /// </summary>
    private readonly Collection<TurretUIItem> _privateTurretUIList = new Collection<TurretUIItem>(5, false);
    public Collection<TurretUIItem> TurretUIList
    {
        get { return _privateTurretUIList; }
    }


    /// <summary>
    /// The start button goes through TurretsSelMenu on to PrepareMenu.OnBtnStart.
    /// </summary>
    public void OnBtnStart()
    {
        TurretsSelMenu preMenu = _viewModel.GetMenuByType(typeof(TurretsSelMenu)) as TurretsSelMenu;
        preMenu.OnBtnStart();
    }

    /// <summary>
    /// The turrets the player holds; picking one puts it on the bar or takes it off.
    /// </summary>
    private readonly Collection<ItemInfo> _privateInventory = new Collection<ItemInfo>();
    public Collection<ItemInfo> Inventory
    {
        get { return _privateInventory; }
    }

    /// <summary>
    /// The price the unlock check shows.
    /// </summary>
    private readonly Property<int> _privateUnlockMoneyProperty = new Property<int>();
    public Property<int> UnlockMoneyProperty
    {
        get { return _privateUnlockMoneyProperty; }
    }
    public int UnlockMoney
    {
        get { return UnlockMoneyProperty.GetValue(); }
        set { UnlockMoneyProperty.SetValue(value); }
    }

    /// <summary>
    /// Back returns to the stage menu via TurretsSelMenu.OnBtnBack.
    /// </summary>
    public void OnBtnBack()
    {
        TurretsSelMenu preMenu = _viewModel.GetMenuByType(typeof(TurretsSelMenu)) as TurretsSelMenu;
        preMenu.OnBtnBack();
    }

    /// <summary>
    /// Confirm closes the unlock check and sends the unlock request through
    /// TurretsSelMenu.SendUnlockSlot.
    /// </summary>
    public void OnBtnConfirmUnlock()
    {
        TurretsSelMenu preMenu = _viewModel.GetMenuByType(typeof(TurretsSelMenu)) as TurretsSelMenu;
        preMenu.SendUnlockSlot();
    }

    /// <summary>
    /// Cancel only hides the check window; no request is sent.
    /// </summary>
    public void OnBtnCancelUnlock()
    {
        GameUIAPI.ShowWindow("Panel-UnlockSlotCheck", null, false);
    }
}


public class TurretUIItem : Context
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    private readonly Property<float> _privateRankRateProperty = new Property<float>();
    public Property<float> RankRateProperty
    {
        get { return _privateRankRateProperty; }
    }

    public float RankRate
    {
        get { return RankRateProperty.GetValue(); }
        set { RankRateProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateHasBuyProperty = new Property<bool>();
    public Property<bool> HasBuyProperty
    {
        get { return _privateHasBuyProperty; }
    }

    public bool HasBuy
    {
        get { return HasBuyProperty.GetValue(); }
        set { HasBuyProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
    public Property<bool> EnabledProperty
    {
        get { return _privateEnabledProperty; }
    }

    public bool Enabled
    {
        get { return EnabledProperty.GetValue(); }
        set { EnabledProperty.SetValue(value); }
    }
    /// <summary>
    /// Empty state of a slot: no name or icon, RankRate 0, disabled and not bought. FillSlots
    /// resets each slot this way before filling it, and sets RankRate to 1 on filled slots.
    /// </summary>
    public void Reset()
    {
        Name = string.Empty;
        Icon = string.Empty;
        RankRate = 0f;
        Enabled = false;
        HasBuy = false;
    }

    /// <summary>
    /// New items start in the reset state.
    /// </summary>
    public TurretUIItem()
    {
        Reset();
    }
}
