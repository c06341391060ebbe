/*
 * Bindable state for one property row of a finished-upgrade entry: a name and a starting value as
 * text, an ending value as a float, and two float rates. Each sits in an EZData Property behind a
 * plain property.
 */
using EZData;

public class WarehouseEndUpgradeNotificationProperty : Context
{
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

    private readonly Property<string> _privateFromProperty = new Property<string>();
    public Property<string> FromProperty
    {
        get { return _privateFromProperty; }
    }
    public string From
    {
        set { this.FromProperty.SetValue(value); }
        get { return this.FromProperty.GetValue(); }
    }

    /// <summary>
    /// From is a string but To is a float, so the two ends of the change are not stored the same
    /// way: the caller formats the start itself, while the end stays numeric.
    /// </summary>
    private readonly Property<float> _privateToProperty = new Property<float>();
    public Property<float> ToProperty
    {
        get { return _privateToProperty; }
    }
    public float To
    {
        set { this.ToProperty.SetValue(value); }
        get { return this.ToProperty.GetValue(); }
    }

    /// <summary>
    /// FromRate and ToRate are stored as given; nothing here limits their range.
    /// </summary>
    private readonly Property<float> _privateFromRateProperty = new Property<float>();
    public Property<float> FromRateProperty
    {
        get { return _privateFromRateProperty; }
    }
    public float FromRate
    {
        set { this.FromRateProperty.SetValue(value); }
        get { return this.FromRateProperty.GetValue(); }
    }

    private readonly Property<float> _privateToRateProperty = new Property<float>();
    public Property<float> ToRateProperty
    {
        get { return _privateToRateProperty; }
    }
    public float ToRate
    {
        set { this.ToRateProperty.SetValue(value); }
        get { return this.ToRateProperty.GetValue(); }
    }
}
