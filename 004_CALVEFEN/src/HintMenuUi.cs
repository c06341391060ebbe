/*
 * Holds three values for a hint menu (text, color and an icon string), each stored in an
 * EZData.Property. Each value has a property object exposed for binding and a plain wrapper that
 * reads or writes through that same object, so both routes see one value.
 */
using UnityEngine;

public partial class HintMenuUi : EZData.Context
{
    //Base Info Group
    private readonly EZData.Property<string> _privateHintInfo = new EZData.Property<string>();

    public EZData.Property<string> HintInfoProperty { get { return _privateHintInfo; } }

    /// <summary>
    /// Setting HintInfo calls SetValue on the same object that HintInfoProperty returns, so code
    /// holding that property sees the change.
    /// </summary>
    public string HintInfo
    {
        get { return HintInfoProperty.GetValue(); }
        set { HintInfoProperty.SetValue(value); }
    }

    //Base Info Group
    private readonly EZData.Property<Color> _privateHintColor = new EZData.Property<Color>();

    public EZData.Property<Color> HintColorProperty { get { return _privateHintColor; } }

    public Color HintColor
    {
        get { return HintColorProperty.GetValue(); }
        set { HintColorProperty.SetValue(value); }
    }

    //Base Info Group
    private readonly EZData.Property<string> _privateHintIcon = new EZData.Property<string>();

    public EZData.Property<string> HintIconProperty { get { return _privateHintIcon; } }

    public string HintIcon
    {
        get { return HintIconProperty.GetValue(); }
        set { HintIconProperty.SetValue(value); }
    }

}
