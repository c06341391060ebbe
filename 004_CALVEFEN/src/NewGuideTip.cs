/*
 * Bindable visibility flag for one guide tip: Visible reads and writes the same EZData Property
 * that VisibleProperty exposes.
 */
using EZData;


public class NewGuideTip : Context
{
  
    private readonly Property<bool> _privateVisibleProperty =
        new Property<bool>();

   

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }
}
