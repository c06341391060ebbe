using EZData;

/// <summary>
/// One selectable property row of an upgrade line (UpgradeInfo).
/// </summary>
public class WarehouseUpgradeProperty : Context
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

    private readonly Property<string> _privateValueProperty = new Property<string>();
    public Property<string> ValueProperty
    {
        get { return _privateValueProperty; }
    }
    public string Value
    {
        set { this.ValueProperty.SetValue(value); }
        get { return this.ValueProperty.GetValue(); }
    }

    public void Reset()
    {
        Name = string.Empty;
        Value = string.Empty;
    }
}
