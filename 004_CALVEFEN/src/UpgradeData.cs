/*
 * Holds the bindable state of one property row in the warehouse upgrade view and passes that row's
 * two button presses back to WarehouseMenu. Each shown value is an EZData Property behind a plain
 * C# property whose setter calls SetValue and whose getter calls GetValue, so the menu writes
 * ordinary values and bound widgets read the same Property. The row carries text for label, icon,
 * values, timer and two money amounts, and separate bool flags in sets of six, six and five, plus
 * a few single ones. Reset blanks the whole row; the buttons send only nIndex and a bool.
 */
using EZData;

/// <summary>
/// One property row of UpgradeDataInfo.PropertyData.
/// </summary>
public class UpgradeData : Context
{
    /// <summary>
    /// The slot's position in PropertyData; set by WarehouseMenu as it fills the slot.
    /// </summary>
    public int nIndex;

    /// <summary>
    /// DataVisible is the row's on/off flag; Reset sets it false before blanking the rest.
    /// </summary>
    private readonly Property<bool> _privateDataVisibleProperty = new Property<bool>();
    public Property<bool> DataVisibleProperty
    {
        get { return _privateDataVisibleProperty; }
    }
    public bool DataVisible
    {
        set { this.DataVisibleProperty.SetValue(value); }
        get { return this.DataVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// LocName and Icon are plain strings. The row does no lookup of its own, so whatever name or
    /// image key the menu sets is what the bound widgets receive.
    /// </summary>
    private readonly Property<string> _privateLocNameProperty = new Property<string>();
    public Property<string> LocNameProperty
    {
        get { return _privateLocNameProperty; }
    }
    public string LocName
    {
        set { this.LocNameProperty.SetValue(value); }
        get { return this.LocNameProperty.GetValue(); }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public string Icon
    {
        set { this.IconProperty.SetValue(value); }
        get { return this.IconProperty.GetValue(); }
    }

    /// <summary>
    /// CurrentValue, MaxValue and WillValue are kept as text, so any number formatting or units are
    /// decided by the code that fills the row.
    /// </summary>
    private readonly Property<string> _privateCurrentValueProperty = new Property<string>();
    public Property<string> CurrentValueProperty
    {
        get { return _privateCurrentValueProperty; }
    }
    public string CurrentValue
    {
        set { this.CurrentValueProperty.SetValue(value); }
        get { return this.CurrentValueProperty.GetValue(); }
    }

    private readonly Property<string> _privateMaxValueProperty = new Property<string>();
    public Property<string> MaxValueProperty
    {
        get { return _privateMaxValueProperty; }
    }
    public string MaxValue
    {
        set { this.MaxValueProperty.SetValue(value); }
        get { return this.MaxValueProperty.GetValue(); }
    }

    private readonly Property<string> _privateWillValueProperty = new Property<string>();
    public Property<string> WillValueProperty
    {
        get { return _privateWillValueProperty; }
    }
    public string WillValue
    {
        set { this.WillValueProperty.SetValue(value); }
        get { return this.WillValueProperty.GetValue(); }
    }

    /// <summary>
    /// The six bLevelCount flags are separate bool properties rather than an array, so each is
    /// bound and written by name and no index loop can reach them.
    /// </summary>
    private readonly Property<bool> _privatebLevelCount1Property = new Property<bool>();
    public Property<bool> bLevelCount1Property
    {
        get { return _privatebLevelCount1Property; }
    }
    public bool bLevelCount1
    {
        set { this.bLevelCount1Property.SetValue(value); }
        get { return this.bLevelCount1Property.GetValue(); }
    }

    private readonly Property<bool> _privatebLevelCount2Property = new Property<bool>();
    public Property<bool> bLevelCount2Property
    {
        get { return _privatebLevelCount2Property; }
    }
    public bool bLevelCount2
    {
        set { this.bLevelCount2Property.SetValue(value); }
        get { return this.bLevelCount2Property.GetValue(); }
    }

    private readonly Property<bool> _privatebLevelCount3Property = new Property<bool>();
    public Property<bool> bLevelCount3Property
    {
        get { return _privatebLevelCount3Property; }
    }
    public bool bLevelCount3
    {
        set { this.bLevelCount3Property.SetValue(value); }
        get { return this.bLevelCount3Property.GetValue(); }
    }

    private readonly Property<bool> _privatebLevelCount4Property = new Property<bool>();
    public Property<bool> bLevelCount4Property
    {
        get { return _privatebLevelCount4Property; }
    }
    public bool bLevelCount4
    {
        set { this.bLevelCount4Property.SetValue(value); }
        get { return this.bLevelCount4Property.GetValue(); }
    }

    private readonly Property<bool> _privatebLevelCount5Property = new Property<bool>();
    public Property<bool> bLevelCount5Property
    {
        get { return _privatebLevelCount5Property; }
    }
    public bool bLevelCount5
    {
        set { this.bLevelCount5Property.SetValue(value); }
        get { return this.bLevelCount5Property.GetValue(); }
    }

    private readonly Property<bool> _privatebLevelCount6Property = new Property<bool>();
    public Property<bool> bLevelCount6Property
    {
        get { return _privatebLevelCount6Property; }
    }
    public bool bLevelCount6
    {
        set { this.bLevelCount6Property.SetValue(value); }
        get { return this.bLevelCount6Property.GetValue(); }
    }

    /// <summary>
    /// bReached1 to bReached6 match the six bLevelCount flags in number and in the way Reset clears
    /// them. This class keeps no link between a bLevelCountN and its bReachedN, so the menu has to
    /// set each pair itself.
    /// </summary>
    private readonly Property<bool> _privatebReached1Property = new Property<bool>();
    public Property<bool> bReached1Property
    {
        get { return _privatebReached1Property; }
    }
    public bool bReached1
    {
        set { this.bReached1Property.SetValue(value); }
        get { return this.bReached1Property.GetValue(); }
    }

    private readonly Property<bool> _privatebReached2Property = new Property<bool>();
    public Property<bool> bReached2Property
    {
        get { return _privatebReached2Property; }
    }
    public bool bReached2
    {
        set { this.bReached2Property.SetValue(value); }
        get { return this.bReached2Property.GetValue(); }
    }

    private readonly Property<bool> _privatebReached3Property = new Property<bool>();
    public Property<bool> bReached3Property
    {
        get { return _privatebReached3Property; }
    }
    public bool bReached3
    {
        set { this.bReached3Property.SetValue(value); }
        get { return this.bReached3Property.GetValue(); }
    }

    private readonly Property<bool> _privatebReached4Property = new Property<bool>();
    public Property<bool> bReached4Property
    {
        get { return _privatebReached4Property; }
    }
    public bool bReached4
    {
        set { this.bReached4Property.SetValue(value); }
        get { return this.bReached4Property.GetValue(); }
    }

    private readonly Property<bool> _privatebReached5Property = new Property<bool>();
    public Property<bool> bReached5Property
    {
        get { return _privatebReached5Property; }
    }
    public bool bReached5
    {
        set { this.bReached5Property.SetValue(value); }
        get { return this.bReached5Property.GetValue(); }
    }

    private readonly Property<bool> _privatebReached6Property = new Property<bool>();
    public Property<bool> bReached6Property
    {
        get { return _privatebReached6Property; }
    }
    public bool bReached6
    {
        set { this.bReached6Property.SetValue(value); }
        get { return this.bReached6Property.GetValue(); }
    }

    /// <summary>
    /// bMax is independent of MaxValue: setting the text does not raise the flag, and setting the
    /// flag does not change the text.
    /// </summary>
    private readonly Property<bool> _privatebMaxProperty = new Property<bool>();
    public Property<bool> bMaxProperty
    {
        get { return _privatebMaxProperty; }
    }
    public bool bMax
    {
        set { this.bMaxProperty.SetValue(value); }
        get { return this.bMaxProperty.GetValue(); }
    }

    /// <summary>
    /// timeSpan is a string, not a TimeSpan, so the caller formats any remaining time before
    /// setting it.
    /// </summary>
    private readonly Property<string> _privatetimeSpanProperty = new Property<string>();
    public Property<string> timeSpanProperty
    {
        get { return _privatetimeSpanProperty; }
    }
    public string timeSpan
    {
        set { this.timeSpanProperty.SetValue(value); }
        get { return this.timeSpanProperty.GetValue(); }
    }

    /// <summary>
    /// bSpeedUp goes with OnBtnSpeedUp. The bSpeeduping flags that follow number five, one fewer
    /// than the level and reached flags, so code that handles the sets together must not assume
    /// six.
    /// </summary>
    private readonly Property<bool> _privatebSpeedUpProperty = new Property<bool>();
    public Property<bool> bSpeedUpProperty
    {
        get { return _privatebSpeedUpProperty; }
    }
    public bool bSpeedUp
    {
        set { this.bSpeedUpProperty.SetValue(value); }
        get { return this.bSpeedUpProperty.GetValue(); }
    }

    private readonly Property<bool> _privatebSpeeduping1Property = new Property<bool>();
    public Property<bool> bSpeeduping1Property
    {
        get { return _privatebSpeeduping1Property; }
    }
    public bool bSpeeduping1
    {
        set { this.bSpeeduping1Property.SetValue(value); }
        get { return this.bSpeeduping1Property.GetValue(); }
    }

    private readonly Property<bool> _privatebSpeeduping2Property = new Property<bool>();
    public Property<bool> bSpeeduping2Property
    {
        get { return _privatebSpeeduping2Property; }
    }
    public bool bSpeeduping2
    {
        set { this.bSpeeduping2Property.SetValue(value); }
        get { return this.bSpeeduping2Property.GetValue(); }
    }

    private readonly Property<bool> _privatebSpeeduping3Property = new Property<bool>();
    public Property<bool> bSpeeduping3Property
    {
        get { return _privatebSpeeduping3Property; }
    }
    public bool bSpeeduping3
    {
        set { this.bSpeeduping3Property.SetValue(value); }
        get { return this.bSpeeduping3Property.GetValue(); }
    }

    private readonly Property<bool> _privatebSpeeduping4Property = new Property<bool>();
    public Property<bool> bSpeeduping4Property
    {
        get { return _privatebSpeeduping4Property; }
    }
    public bool bSpeeduping4
    {
        set { this.bSpeeduping4Property.SetValue(value); }
        get { return this.bSpeeduping4Property.GetValue(); }
    }

    private readonly Property<bool> _privatebSpeeduping5Property = new Property<bool>();
    public Property<bool> bSpeeduping5Property
    {
        get { return _privatebSpeeduping5Property; }
    }
    public bool bSpeeduping5
    {
        set { this.bSpeeduping5Property.SetValue(value); }
        get { return this.bSpeeduping5Property.GetValue(); }
    }

    /// <summary>
    /// realmoney and virtualmoney are two money texts kept side by side; the row holds both and
    /// leaves the choice of which to show to whatever sets and binds them.
    /// </summary>
    private readonly Property<string> _privaterealmoneyProperty = new Property<string>();
    public Property<string> realmoneyProperty
    {
        get { return _privaterealmoneyProperty; }
    }
    public string realmoney
    {
        set { this.realmoneyProperty.SetValue(value); }
        get { return this.realmoneyProperty.GetValue(); }
    }

    private readonly Property<string> _privatevirtualmoneyProperty = new Property<string>();
    public Property<string> virtualmoneyProperty
    {
        get { return _privatevirtualmoneyProperty; }
    }
    public string virtualmoney
    {
        set { this.virtualmoneyProperty.SetValue(value); }
        get { return this.virtualmoneyProperty.GetValue(); }
    }

    /// <summary>
    /// CanUpgradeVisible is set apart from DataVisible, so a visible row can still have this flag
    /// off.
    /// </summary>
    private readonly Property<bool> _privateCanUpgradeVisibleProperty = new Property<bool>();
    public Property<bool> CanUpgradeVisibleProperty
    {
        get { return _privateCanUpgradeVisibleProperty; }
    }
    public bool CanUpgradeVisible
    {
        set { this.CanUpgradeVisibleProperty.SetValue(value); }
        get { return this.CanUpgradeVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// Hides the slot and blanks every value, pip and mark, so a slot the item lacks shows nothing.
    /// </summary>
    public void Reset()
    {
        // Every Property is written, each flag included, so a reused row keeps nothing from the
        // item it showed before. A Property added to the class but not added here would carry its
        // old value into the next row.
        DataVisible = false;
        LocName = string.Empty;
        Icon = string.Empty;
        CurrentValue = string.Empty;
        MaxValue = string.Empty;
        WillValue = string.Empty;
        // A chained assignment sets all six. Each assignment yields the false it stored, with no
        // read back through a getter, so bLevelCount6 is set first and the same false passes
        // leftwards to bLevelCount1.
        bLevelCount1 = bLevelCount2 = bLevelCount3 = bLevelCount4 = bLevelCount5 = bLevelCount6 = false;
        bReached1 = bReached2 = bReached3 = bReached4 = bReached5 = bReached6 = false;
        bMax = false;
        timeSpan = string.Empty;
        bSpeedUp = false;
        // Only five speed-up flags exist, so this chain is one shorter than the two above.
        bSpeeduping1 = bSpeeduping2 = bSpeeduping3 = bSpeeduping4 = bSpeeduping5 = false;
        realmoney = string.Empty;
        virtualmoney = string.Empty;
        CanUpgradeVisible = false;
    }

    /// <summary>
    /// The row's upgrade button: the warehouse page opens the upgrade tip for this property.
    /// </summary>
    public void OnBtnUpgrade()
    {
        // The menu is fetched on every press rather than cached, so the button reaches whichever
        // WarehouseMenu ViewModel returns at that moment.
        WarehouseMenu menu = ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        // nIndex tells the menu which PropertyData slot was pressed, and false marks a plain
        // upgrade; OnBtnSpeedUp sends true to the same handler. A row whose nIndex was never set
        // reports 0, the first slot.
        menu.OnBtnPropertyHandlerNew(nIndex, false);
    }

    /// <summary>
    /// The row's speed-up button, shown while the property upgrades (bSpeedUp).
    /// </summary>
    public void OnBtnSpeedUp()
    {
        WarehouseMenu menu = ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        // Same handler and slot as OnBtnUpgrade; only the true argument marks this press as a
        // speed-up.
        menu.OnBtnPropertyHandlerNew(nIndex, true);
    }
}
