/*
 * A data context whose constructor ignores its view model and that declares nothing.
 */
using EZData;

public class RegistContext : Context
{
    public RegistContext(ViewModel viewModel)
    {
    }
}
