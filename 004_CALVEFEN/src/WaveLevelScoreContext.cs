using EZData;

public class WaveLevelScoreContext : Context
{
    /// <summary>
    /// The constructor ignores its view model and keeps no state.
    /// </summary>
    public WaveLevelScoreContext(ViewModel viewModel)
    {
    }
}
