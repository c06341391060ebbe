/*
 * An EZData context built from a view model, holding no state of its own.
 */
using EZData;

public class MissionContext : Context
{
    public MissionContext(ViewModel viewModel)
    {
    }
}
