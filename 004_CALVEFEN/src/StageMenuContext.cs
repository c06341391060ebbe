using EZData;

public class StageMenuContext : Context
{
    public StageMenuContext(ViewModel viewModel)
    {
    }
}
