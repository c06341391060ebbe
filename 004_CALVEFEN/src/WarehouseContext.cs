/*
 * Bindable data and button handlers for the warehouse screen. It holds the item inventory, upgrade
 * rows, the upgrade and current-property detail objects, end-of-upgrade notifications and one
 * checked flag per category tab. Nearly every handler looks up the WarehouseMenu through the
 * ViewModel given to the constructor and forwards the call to it, so the menu does the real work
 * while this class keeps the bound state. Tab handlers share one sequence: return if this tab is
 * already checked, clear all tab flags, check this tab, clear the upgrade selection, call the
 * menu, and reset the gun list scroll position.
 */
using EZData;
using CALVEFEN;

public class WarehouseContext : Context
{
    /// <summary>
    /// Source for every WarehouseMenu lookup below, so it must be a non-null ViewModel.
    /// </summary>
    private ViewModel _viewModel;
    private enum PageType
    {
        eAll,
        eWeapons,
        eProps,
        eCards,
    }

    public WarehouseContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    /// <summary>
    /// Item list shown in the warehouse. OnBtnCards empties it before asking the menu to refill it.
    /// </summary>
    private readonly Collection<ItemInfo> _privateInventory = new Collection<ItemInfo>(30, false);
    public Collection<ItemInfo> Inventory
    {
        get { return _privateInventory; }
    }
    
    private readonly Property<int> _privatePropertyCountProperty = new Property<int>();
    public Property<int> PropertyCountProperty
    {
        get { return _privatePropertyCountProperty; }
    }
    public int PropertyCount
    {
        set { this.PropertyCountProperty.SetValue(value); }
        get { return this.PropertyCountProperty.GetValue(); }
    }

    private readonly Collection<UpgradeInfo> _privateUpgradeInfo = new Collection<UpgradeInfo>(4, false);
    public Collection<UpgradeInfo> UpgradeInfo
    {
        get { return _privateUpgradeInfo; }
    }

    /// <summary>
    /// Starts with a fresh UpgradeDataInfo, so UpgradeDataInfoAll is not null before anything
    /// assigns it. The tab handlers depend on that when they write bSelect.
    /// </summary>
    private readonly Property<UpgradeDataInfo> _privateUpgradeDataInfoProperty = new Property<UpgradeDataInfo>(new UpgradeDataInfo());
    public Property<UpgradeDataInfo> UpgradeDataInfoProperty
    {
        get { return _privateUpgradeDataInfoProperty; }
    }
    public UpgradeDataInfo UpgradeDataInfoAll
    {
        set { this.UpgradeDataInfoProperty.SetValue(value); }
        get { return this.UpgradeDataInfoProperty.GetValue(); }
    }

    /// <summary>
    /// Starts with a fresh CurrentProperty instance, so bound views have an object from the start.
    /// </summary>
    private readonly Property<CurrentProperty> _privateCurrentPropertyInfoProperty = new Property<CurrentProperty>(new CurrentProperty());
    public Property<CurrentProperty> CurrentPropertyInfoProperty
    {
        get { return _privateCurrentPropertyInfoProperty; }
    }
    public CurrentProperty CurrentPropertyInfo
    {
        set { this.CurrentPropertyInfoProperty.SetValue(value); }
        get { return this.CurrentPropertyInfoProperty.GetValue(); }
    }

    private readonly Collection<WarehouseEndUpgradeNotification> _privateEndUpgradeNotificationProperty = new Collection<WarehouseEndUpgradeNotification>();
    public Collection<WarehouseEndUpgradeNotification> EndUpgradeNotification
    {
        get { return _privateEndUpgradeNotificationProperty; }
    }

    /// <summary>
    /// The five tab flags all start false, so on first show no tab counts as checked and any tab
    /// press goes through.
    /// </summary>
    private readonly Property<bool> _privateAllButtonCheckedProperty = new Property<bool>(false);
    public Property<bool> AllButtonCheckedProperty
    {
        get { return _privateAllButtonCheckedProperty; }
    }
    public bool AllButtonChecked
    {
        set { this.AllButtonCheckedProperty.SetValue(value); }
        get { return this.AllButtonCheckedProperty.GetValue(); }
    }

    private readonly Property<bool> _privateWeaponButtonCheckedProperty = new Property<bool>(false);
    public Property<bool> WeaponButtonCheckedProperty
    {
        get { return _privateWeaponButtonCheckedProperty; }
    }
    public bool WeaponButtonChecked
    {
        set { this.WeaponButtonCheckedProperty.SetValue(value); }
        get { return this.WeaponButtonCheckedProperty.GetValue(); }
    }

    private readonly Property<bool> _privateTurretButtonCheckedProperty = new Property<bool>(false);
    public Property<bool> TurretButtonCheckedProperty
    {
        get { return _privateTurretButtonCheckedProperty; }
    }
    public bool TurretButtonChecked
    {
        set { this.TurretButtonCheckedProperty.SetValue(value); }
        get { return this.TurretButtonCheckedProperty.GetValue(); }
    }

    private readonly Property<bool> _privatePropButtonCheckedProperty = new Property<bool>(false);
    public Property<bool> PropButtonCheckedProperty
    {
        get { return _privatePropButtonCheckedProperty; }
    }
    public bool PropButtonChecked
    {
        set { this.PropButtonCheckedProperty.SetValue(value); }
        get { return this.PropButtonCheckedProperty.GetValue(); }
    }

    private readonly Property<bool> _privateCardButtonCheckedProperty = new Property<bool>(false);
    public Property<bool> CardButtonCheckedProperty
    {
        get { return _privateCardButtonCheckedProperty; }
    }
    public bool CardButtonChecked
    {
        set { this.CardButtonCheckedProperty.SetValue(value); }
        get { return this.CardButtonCheckedProperty.GetValue(); }
    }

    /// <summary>
    /// Clears all five tab flags, turret included, so exactly one stays set after a tab handler
    /// runs.
    /// </summary>
    public void UnCheckButton()
    {
        AllButtonChecked = false;
        WeaponButtonChecked = false;
        PropButtonChecked = false;
        CardButtonChecked = false;
        TurretButtonChecked = false;
    }

    /// <summary>
    /// Showing opens the warehouse, background and player info panels and resets the gun list
    /// scroll. Hiding closes only the warehouse panel; the background and player info windows are
    /// left as they are.
    /// </summary>
    public void OnShow(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-Warehouse", null);
            GameUIAPI.ShowWindow("Panel-Background", null, true, true);
            GameUIAPI.ShowWindow("Panel-playerinfo", null);
            GameUIAPI.ResetDraggablePosition("Panel-Warehouse","Panel-Gunlist");
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-Warehouse", null, false, false);
        }
    }

    /// <summary>
    /// The upgrade buttons skip the tab sequence and only forward to the menu.
    /// </summary>
    public void OnBtnWeaponUpgrade()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnWeaponUpgrade();
    }
    public void OnBtnTurretUpgrade()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnTurretUpgrade();
    }
    /// <summary>
    /// Pressing the already-active tab does nothing, so the list is not rebuilt and the scroll
    /// position is not reset.
    /// </summary>
    public void OnBtnAll()
    {
        if (AllButtonChecked)
        {
            return;
        }
        UnCheckButton();
        AllButtonChecked = true;
        // The upgrade selection is cleared on each tab switch, before the menu rebuilds the list
        // for the new tab.
        UpgradeDataInfoAll.bSelect = false;
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnAll();
        GameUIAPI.ResetDraggablePosition("Panel-Warehouse", "Panel-Gunlist");
    }

    public void OnBtnWeapons()
    {
        if (WeaponButtonChecked)
        {
            return;
        }
        UnCheckButton();
        WeaponButtonChecked = true;
        UpgradeDataInfoAll.bSelect = false;
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnWeapons();
        GameUIAPI.ResetDraggablePosition("Panel-Warehouse", "Panel-Gunlist");
    }

    public void OnBtnTurrets()
    {
        if (TurretButtonChecked)
        {
            return;
        }
        UnCheckButton();
        TurretButtonChecked = true;
        UpgradeDataInfoAll.bSelect = false;
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnTurrets();
        GameUIAPI.ResetDraggablePosition("Panel-Warehouse", "Panel-Gunlist");
    }

    public void OnBtnProps()
    {
        if (PropButtonChecked)
        {
            return;
        }
        UnCheckButton();
        PropButtonChecked = true;
        UpgradeDataInfoAll.bSelect = false;
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnProps();
        GameUIAPI.ResetDraggablePosition("Panel-Warehouse", "Panel-Gunlist");
    }

    /// <summary>
    /// Unlike the other tabs, this one empties Inventory before calling the menu.
    /// </summary>
    public void OnBtnCards()
    {
        if (CardButtonChecked)
        {
            return;
        }
        UnCheckButton();
        CardButtonChecked = true;
        UpgradeDataInfoAll.bSelect = false;
        Inventory.Clear();
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnCards();
        GameUIAPI.ResetDraggablePosition("Panel-Warehouse", "Panel-Gunlist");
    }

    public void OnBtnCloseEndUpgradeNotification()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnCloseEndUpgradeNotification();
    }

    /// <summary>
    /// Forwards to the menu's Back method; the window changes are left to the menu.
    /// </summary>
    public void OnBtnBack()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.Back();
    }

    public void OnAllItemDetail()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnAllItemDetail();
    }

    public void OnAllItemDetailClose()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnAllItemDetailClose();
    }

    public void OnCurrentPropertyMax()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnCurrentPropertyMax();
    }

    public void OnCurrentPropertyOK()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnCurrentPropertyOK();
    }

    public void OnCurrentPropertyClose()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnCurrentPropertyClose();
    }

    /// <summary>
    /// The menu is called first, then the warehouse panel is hidden and the store panel opened.
    /// </summary>
    public void OnBtnStore()
    {
        WarehouseMenu menu = _viewModel.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnStore();
        GameUIAPI.ShowWindow("Panel-Warehouse", null, false, false);
        GameUIAPI.ShowWindow("Panel-Store", null);
        
    }
}
