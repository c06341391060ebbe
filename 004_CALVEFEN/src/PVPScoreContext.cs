/*
 * Binds nothing; the constructor keeps no reference to the view model.
 */
using EZData;

public class PVPScoreContext : Context
{
    public PVPScoreContext(ViewModel viewModel)
    {
    }
}
