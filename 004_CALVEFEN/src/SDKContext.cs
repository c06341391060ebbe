/*
 * A data context whose constructor ignores its view model and that declares nothing.
 */
using EZData;

public class SDKContext : Context
{
    public SDKContext(ViewModel viewModel)
    {
    }
}
