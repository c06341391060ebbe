/*
 * Holds a bindable pair of strings, a name and a value, for UI display. Reset sets both back to
 * empty strings.
 */
using EZData;

public class ItemProperty : Context
{
    public ItemProperty()
    {
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    /// <summary>
    /// Reads and writes go through NameProperty, so code bound to the Property and code using Name
    /// share one value.
    /// </summary>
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
