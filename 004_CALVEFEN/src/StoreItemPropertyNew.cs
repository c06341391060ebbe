/*
 * Holds the bindable state of one property slot: a visibility flag and three strings for label,
 * value and icon. Each value lives in an EZData Property object, and the plain C# property only
 * forwards to its SetValue and GetValue, so code and bound widgets share one stored value.
 * StoreItemDetail holds four of these in its fixed PropertyData collection.
 */
using EZData;

/// <summary>
/// One of the four property slots in the store's detail pane.
/// </summary>
public class StoreItemPropertyNew : Context
{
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
    /// Hides the slot and blanks its text.
    /// </summary>
    public void Reset()
    {
        // Visibility goes off first, then all three strings become string.Empty, so a slot that
        // the selected goods does not use shows neither stale text nor an old icon.
        DataVisible = false;
        LocName = string.Empty;
        CurrentValue = string.Empty;
        Icon = string.Empty;
    }
}
