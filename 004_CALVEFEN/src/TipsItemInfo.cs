/*
 * Bindable state for one tip entry: count, icon and name as strings plus a visibility flag, each
 * kept in an EZData Property that the plain property forwards to.
 */
using EZData;

/// <summary>
/// One item shown in the level-up or unlock tips.
/// </summary>
public class TipsItemInfo : Context
{
    /// <summary>
    /// Count is held as text, not a number, so the caller formats it before setting it.
    /// </summary>
    private readonly Property<string> _privateCountProperty = new Property<string>();
    public Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }
    public string Count
    {
        set { this.CountProperty.SetValue(value); }
        get { return this.CountProperty.GetValue(); }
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

    /// <summary>
    /// This class has no Reset, so an entry reused for another item keeps its old count, icon, name
    /// and visibility until each is set again.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }
    public bool Visible
    {
        set { this.VisibleProperty.SetValue(value); }
        get { return this.VisibleProperty.GetValue(); }
    }
}
