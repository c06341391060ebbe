using EZData;

public class WavePrepareContext : Context
{
    /// <summary>
    /// The constructor ignores its view model and keeps no state.
    /// </summary>
    public WavePrepareContext(ViewModel viewModel)
    {
    }
}
