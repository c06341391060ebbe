/*
 * A data context that takes a view model but keeps nothing from it.
 */
using EZData;

public class RankContext : Context
{
    public RankContext(ViewModel viewModel)
    {
    }
}
