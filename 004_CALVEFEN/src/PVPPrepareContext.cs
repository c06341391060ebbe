using EZData;

public class PVPPrepareContext : Context
{
    public PVPPrepareContext(ViewModel viewModel)
    {
    }
}
