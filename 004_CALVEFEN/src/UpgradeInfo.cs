/*
 * Bindable data for one upgrade row in the warehouse: a name, current value and level, a rate, and
 * a list of WarehouseUpgradeProperty items. When the selected item in that list changes,
 * OnPropertySelection tells the WarehouseMenu which row (Index) and which item were picked. Reset
 * clears the scalar fields, resets every list item and rewires the selection handler, and the
 * constructor calls it.
 */
using System;
using EZData;


public class UpgradeInfo : Context
{
    public UpgradeInfo()
    {
        // Field initializers run before this body, so PropertyList already exists when Reset
        // subscribes to it here.
        Reset();
    }

    /// <summary>
    /// Plain field, not bindable; it identifies this row to WarehouseMenu and must be set by
    /// whoever fills the rows.
    /// </summary>
    public int Index;

    private readonly Collection<WarehouseUpgradeProperty> _privatePropertyList = new Collection<WarehouseUpgradeProperty>(5, false);
    public Collection<WarehouseUpgradeProperty> PropertyList
    {
        get { return _privatePropertyList; }
    }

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

    private readonly Property<int> _privateCurrentLevelProperty = new Property<int>();
    public Property<int> CurrentLevelProperty
    {
        get { return _privateCurrentLevelProperty; }
    }
    public int CurrentLevel
    {
        set { this.CurrentLevelProperty.SetValue(value); }
        get { return this.CurrentLevelProperty.GetValue(); }
    }

    private readonly Property<float> _privateRateProperty = new Property<float>();
    public Property<float> RateProperty
    {
        get { return _privateRateProperty; }
    }
    public float Rate
    {
        set { this.RateProperty.SetValue(value); }
        get { return this.RateProperty.GetValue(); }
    }

    public void Reset()
    {
        Rate = 0f;
        LocName = string.Empty;
        CurrentValue = string.Empty;
        CurrentLevel = 0;
        // Removing the handler before adding it leaves exactly one subscription, no matter how
        // many times Reset is called.
        PropertyList.OnSelectionChange -= OnPropertySelection;
        PropertyList.OnSelectionChange += OnPropertySelection;
        for (int i = 0; i < PropertyList.Count; i++)
        {
            WarehouseUpgradeProperty pro = PropertyList.GetItem(i);
            pro.Reset();
        }
    }

    /// <summary>
    /// Looks up the WarehouseMenu through the ViewModel singleton and passes this row's Index
    /// together with the list's current SelectedIndex.
    /// </summary>
    public void OnPropertySelection()
    {
        WarehouseMenu menu = ViewModel.Instance.GetMenuByType(typeof(WarehouseMenu)) as WarehouseMenu;
        menu.OnBtnPropertyHandler(Index, PropertyList.SelectedIndex);
    }

}
