using EZData;
using UnityEngine;

/// <summary>
/// Data context for the store screen: the goods list, the selected goods' detail and the buy
/// panel's state. StoreMenu fills it; the tab, buy, count and page commands relay to the StoreMenu
/// fetched from the view model.
/// </summary>
public class StoreContext : Context
{
    private ViewModel _viewModel;

    public StoreContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    private readonly Collection<ItemInfo> _privateInventory = new Collection<ItemInfo>();
    public Collection<ItemInfo> Inventory
    {
        get { return _privateInventory; }
    }

    /// <summary>
    /// Starts as a fresh detail with its four property slots, which StoreMenu resets and fills.
    /// </summary>
    private readonly Property<StoreItemDetail> _privateItemDetailProperty = new Property<StoreItemDetail>(new StoreItemDetail());
    public Property<StoreItemDetail> ItemDetailProperty
    {
        get { return _privateItemDetailProperty; }
    }
    public StoreItemDetail ItemDetail
    {
        set { this.ItemDetailProperty.SetValue(value); }
        get { return this.ItemDetailProperty.GetValue(); }
    }

    private readonly Property<string> _privateConfirmContentProperty = new Property<string>();
    public Property<string> ConfirmContentProperty
    {
        get { return _privateConfirmContentProperty; }
    }
    public string ConfirmContent
    {
        set { this.ConfirmContentProperty.SetValue(value); }
        get { return this.ConfirmContentProperty.GetValue(); }
    }

    private readonly Property<int> _privateReplacePayCoinProperty = new Property<int>();
    public Property<int> ReplacePayCoinProperty
    {
        get { return _privateReplacePayCoinProperty; }
    }
    public int ReplacePayCoin
    {
        set { this.ReplacePayCoinProperty.SetValue(value); }
        get { return this.ReplacePayCoinProperty.GetValue(); }
    }

    private readonly Property<bool> _privateReplacePayVisibleProperty = new Property<bool>();
    public Property<bool> ReplacePayVisibleProperty
    {
        get { return _privateReplacePayVisibleProperty; }
    }
    public bool ReplacePayVisible
    {
        set { this.ReplacePayVisibleProperty.SetValue(value); }
        get { return this.ReplacePayVisibleProperty.GetValue(); }
    }

    private readonly Property<int> _privateBuyingCountProperty = new Property<int>();
    public Property<int> BuyingCountProperty
    {
        get { return _privateBuyingCountProperty; }
    }
    public int BuyingCount
    {
        set { this.BuyingCountProperty.SetValue(value); }
        get { return this.BuyingCountProperty.GetValue(); }
    }

    private readonly Property<string> _privateBuyingContentProperty = new Property<string>();
    public Property<string> BuyingContentProperty
    {
        get { return _privateBuyingContentProperty; }
    }
    public string BuyingContent
    {
        set { this.BuyingContentProperty.SetValue(value); }
        get { return this.BuyingContentProperty.GetValue(); }
    }

    private readonly Property<bool> _privateWeaponCheckedProperty = new Property<bool>(false);
    public Property<bool> WeaponCheckedProperty
    {
        get { return _privateWeaponCheckedProperty; }
    }
    public bool WeaponChecked
    {
        set { this.WeaponCheckedProperty.SetValue(value); }
        get { return this.WeaponCheckedProperty.GetValue(); }
    }

    private readonly Property<bool> _privateShowWidgetsProperty = new Property<bool>();
    public Property<bool> ShowWidgetsProperty
    {
        get { return _privateShowWidgetsProperty; }
    }
    public bool ShowWidgets
    {
        set { this.ShowWidgetsProperty.SetValue(value); }
        get { return this.ShowWidgetsProperty.GetValue(); }
    }

    /// <summary>
    /// Whether the count buttons may appear at all; nothing turns it off, so they show for goods
    /// that can be bought.
    /// </summary>
    private readonly Property<bool> _privateShowWidgetsSwitchProperty = new Property<bool>(true);
    public Property<bool> ShowWidgetsSwitchProperty
    {
        get { return _privateShowWidgetsSwitchProperty; }
    }
    public bool ShowWidgetsSwitch
    {
        set { this.ShowWidgetsSwitchProperty.SetValue(value); }
        get { return this.ShowWidgetsSwitchProperty.GetValue(); }
    }

    /// <summary>
    /// 0 buyable, 1 owned, 2 locked.
    /// </summary>
    private readonly Property<int> _privateBuyStateProperty = new Property<int>();
    public Property<int> BuyStateProperty
    {
        get { return _privateBuyStateProperty; }
    }
    public int BuyState
    {
        set { this.BuyStateProperty.SetValue(value); }
        get { return this.BuyStateProperty.GetValue(); }
    }

    private readonly Property<int> _privateCostProperty = new Property<int>();
    public Property<int> CostProperty
    {
        get { return _privateCostProperty; }
    }
    public int Cost
    {
        set { this.CostProperty.SetValue(value); }
        get { return this.CostProperty.GetValue(); }
    }

    private readonly Property<string> _privateMoneyIconProperty = new Property<string>();
    public Property<string> MoneyIconProperty
    {
        get { return _privateMoneyIconProperty; }
    }
    public string MoneyIcon
    {
        set { this.MoneyIconProperty.SetValue(value); }
        get { return this.MoneyIconProperty.GetValue(); }
    }

    private readonly Property<Color> _privateMoneyColorProperty = new Property<Color>();
    public Property<Color> MoneyColorProperty
    {
        get { return _privateMoneyColorProperty; }
    }
    public Color MoneyColor
    {
        set { this.MoneyColorProperty.SetValue(value); }
        get { return this.MoneyColorProperty.GetValue(); }
    }

    /// <summary>
    /// Closes the buy check and not-enough-coin popups and the replace-pay line, so the store opens
    /// without them.
    /// </summary>
    public void HideAll()
    {
        GameUIAPI.ShowWindow("Panel-StoreBuyCheck", null, true, false);
        GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true, false);
        ReplacePayVisible = false;
    }

    /// <summary>
    /// Checks the weapon tab, lets the menu fill the weapon list, then resets the scroll.
    /// </summary>
    public void OnBtnWeapons()
    {
        WeaponChecked = true;
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnWeapons();
        GameUIAPI.ResetDraggablePosition("Panel-Store", "Panel-Gunlist");
    }

    /// <summary>
    /// The other tabs uncheck the weapon tab, let the menu fill their list, then reset the scroll.
    /// </summary>
    public void OnBtnTurrets()
    {
        WeaponChecked = false;
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnTurrets();
        GameUIAPI.ResetDraggablePosition("Panel-Store", "Panel-Gunlist");
    }

    public void OnBtnProps()
    {
        WeaponChecked = false;
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnProps();
        GameUIAPI.ResetDraggablePosition("Panel-Store", "Panel-Gunlist");
    }

    public void OnBtnCards()
    {
        WeaponChecked = false;
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnCards();
        GameUIAPI.ResetDraggablePosition("Panel-Store", "Panel-Gunlist");
    }

    public void OnBtnPackages()
    {
        WeaponChecked = false;
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnPackages();
        GameUIAPI.ResetDraggablePosition("Panel-Store", "Panel-Gunlist");
    }

    public void OnBtnBuy()
    {
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnBuy();
    }

    /// <summary>
    /// The buy check's confirm.
    /// </summary>
    public void OnBtnConfirmBuy()
    {
        GameUIAPI.ShowWindow("Panel-StoreBuyCheck", null, true, false);
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.SendBuyItem();
    }

    public void OnBtnAdd()
    {
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.ChangeBuyingCount(true);
    }

    public void OnBtnMinus()
    {
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.ChangeBuyingCount(false);
    }

    public void OnBtnWarehouse()
    {
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.OnBtnWarehouse();
    }

    public void OnBtnBack()
    {
        StoreMenu menu = _viewModel.GetMenuByType(typeof(StoreMenu)) as StoreMenu;
        menu.Back();
    }

    /// <summary>
    /// Readies the store before StoreMenu picks a recommended weapon: popups closed and the weapon
    /// list shown.
    /// </summary>
    public void PreProcess()
    {
        HideAll();
        OnBtnWeapons();
    }
}
