using EZData;

/// <summary>
/// The wave mode's panel, which the main menu opens: the last round finished. Back returns to the
/// main menu.
/// </summary>
public class WaveModeContext : Context
{
    private ViewModel _viewModel;

    public WaveModeContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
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

    public void OnShow(bool bShow)
    {
        GameUIAPI.ShowWindow("Panel-WaveMode", null, false, bShow);
    }

    public void OnBtnBack()
    {
        OnShow(false);
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.Show(null);
    }
}
