/*
 * Bindable data for one upgrade display: a collection of UpgradeData entries plus name,
 * description, time text, a card flag, a selection flag and a gun rotation. Every scalar field
 * follows the same pattern: a private read-only Property<T> that views bind to, and a plain
 * accessor that reads and writes through it. WarehouseContext clears bSelect on this object each
 * time a warehouse tab is switched.
 */
using EZData;

public class UpgradeDataInfo : Context
{
    public UpgradeDataInfo()
    {
    }

    /// <summary>
    /// The collection instance is created once and never replaced, so bindings to PropertyData stay
    /// valid. Its entries are filled elsewhere.
    /// </summary>
    private readonly Collection<UpgradeData> _privateUpgradeData = new Collection<UpgradeData>(4, false);
    public Collection<UpgradeData> PropertyData
    {
        get { return _privateUpgradeData; }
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

    private readonly Property<string> _privateDespProperty = new Property<string>();
    public Property<string> DespProperty
    {
        get { return _privateDespProperty; }
    }
    public string Desp
    {
        set { this.DespProperty.SetValue(value); }
        get { return this.DespProperty.GetValue(); }
    }

    private readonly Property<string> _privateTimeDespProperty = new Property<string>();
    public Property<string> TimeDespProperty
    {
        get { return _privateTimeDespProperty; }
    }
    public string TimeDesp
    {
        set { this.TimeDespProperty.SetValue(value); }
        get { return this.TimeDespProperty.GetValue(); }
    }

    private readonly Property<bool> _privatebCardProperty = new Property<bool>();
    public Property<bool> bCardProperty
    {
        get { return _privatebCardProperty; }
    }
    public bool bCard
    {
        set { this.bCardProperty.SetValue(value); }
        get { return this.bCardProperty.GetValue(); }
    }

    private readonly Property<bool> _privatebSelectProperty = new Property<bool>();
    public Property<bool> bSelectProperty
    {
        get { return _privatebSelectProperty; }
    }
    public bool bSelect
    {
        set { this.bSelectProperty.SetValue(value); }
        get { return this.bSelectProperty.GetValue(); }
    }

    private readonly Property<float> _privateGunRotationProperty = new Property<float>();
    public Property<float> GunRotationProperty
    {
        get { return _privateGunRotationProperty; }
    }
    public float GunRotation
    {
        set { this.GunRotationProperty.SetValue(value); }
        get { return this.GunRotationProperty.GetValue(); }
    }

}
