using EZData;

public class ModeTutorialContext : Context
{
    public ModeTutorialContext(ViewModelInGame viewModel)
    {
    }

    /// <summary>
    /// While set, UIHelper shows the tutorial tip after a delay.
    /// </summary>
    public bool bShowTipdelay;
}
