using EZData;

/// <summary>
/// A data context holding a single bound flag, PayCheck.
/// </summary>
public class ChargeContext : Context
{
    public ChargeContext(ViewModel viewModel)
    {
    }

    private readonly Property<bool> _privatePayCheckProperty = new Property<bool>();
    public Property<bool> PayCheckProperty
    {
        get { return _privatePayCheckProperty; }
    }
    public bool PayCheck
    {
        set { this.PayCheckProperty.SetValue(value); }
        get { return this.PayCheckProperty.GetValue(); }
    }
}
