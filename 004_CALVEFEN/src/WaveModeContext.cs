using EZData;

public class WaveModeContext : Context
{
    public WaveModeContext(ViewModel viewModel)
    {
    }

    private readonly Property<int> _privateWaveProcessProperty = new Property<int>();
    public Property<int> WaveProcessProperty
    {
        get { return _privateWaveProcessProperty; }
    }
    public int WaveProcess
    {
        set { this.WaveProcessProperty.SetValue(value); }
        get { return this.WaveProcessProperty.GetValue(); }
    }

    /// <summary>
    /// Runs every frame (ViewModel.Update) so the shown round follows the profile, which the
    /// server's messages update.
    /// </summary>
    public void Update()
    {
        WaveProcess = GameApp.Instance.Profile.CurrentWaveProcess;
    }
}
