using EZData;

/// <summary>
/// A data context with no bound values of its own.
/// </summary>
public class FBShareContext : Context
{
    public FBShareContext(ViewModel viewModel)
    {
    }
}
