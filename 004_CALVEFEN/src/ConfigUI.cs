using EZData;

public class ConfigUI : Context
{
    public ConfigUI(ViewModelInGame viewModel)
    {
    }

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

    /// <summary>
    /// Runs every frame (ViewModelInGame.Update) so the gyro slider shows the profile's value.
    /// </summary>
    public void Update()
    {
        GyroValue = GameApp.Instance.Profile.GyroValue;
    }
}
