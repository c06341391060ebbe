using EZData;

public class PrepareContext : Context
{
    public PrepareContext(ViewModel viewModel)
    {
    }
}
