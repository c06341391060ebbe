/*
 * Bindable state for one entry of the finished-upgrade notice: icon and name text, two float rank
 * rates, an int count and a collection of per-property rows. Each scalar sits in an EZData
 * Property wrapped by a plain property, and the rows are WarehouseEndUpgradeNotificationProperty
 * contexts kept in PropertyList.
 */
using EZData;

/// <summary>
/// One item in the notice of finished upgrades, with a row per upgraded property.
/// </summary>
public class WarehouseEndUpgradeNotification : Context
{
    /// <summary>
    /// PropertyList is readonly and starts empty from the default constructor, so the code that
    /// fills it adds and clears rows on this one collection and cannot replace it.
    /// </summary>
    private readonly Collection<WarehouseEndUpgradeNotificationProperty> _privatePropertyList = new Collection<WarehouseEndUpgradeNotificationProperty>();
    public Collection<WarehouseEndUpgradeNotificationProperty> PropertyList
    {
        get { return _privatePropertyList; }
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

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        set { this.NameProperty.SetValue(value); }
        get { return this.NameProperty.GetValue(); }
    }

    private readonly Property<float> _privateRankRateProperty = new Property<float>();
    public Property<float> RankRateProperty
    {
        get { return _privateRankRateProperty; }
    }
    public float RankRate
    {
        set { this.RankRateProperty.SetValue(value); }
        get { return this.RankRateProperty.GetValue(); }
    }

    private readonly Property<float> _privateRankRateToProperty = new Property<float>();
    public Property<float> RankRateToProperty
    {
        get { return _privateRankRateToProperty; }
    }
    public float RankRateTo
    {
        set { this.RankRateToProperty.SetValue(value); }
        get { return this.RankRateToProperty.GetValue(); }
    }

    /// <summary>
    /// PropertyCount is a separate int and is not derived from PropertyList. Nothing here keeps it
    /// equal to the number of rows, so whoever adds rows has to set it too.
    /// </summary>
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
}
