/*
 * Holds the settings screen's gyro value as a bindable float; the constructor ignores its view
 * model.
 */
using EZData;

public class SettingsContext : Context
{
    public SettingsContext(ViewModel viewModel)
    {
    }

    /// <summary>
    /// No range check is made here, so any float set is stored.
    /// </summary>
    private readonly Property<float> _privateGyroValueProperty = new Property<float>();
    public Property<float> GyroValueProperty
    {
        get { return _privateGyroValueProperty; }
    }
    public float GyroValue
    {
        set { this.GyroValueProperty.SetValue(value); }
        get { return this.GyroValueProperty.GetValue(); }
    }
}
