/*
 * Relays the prepare screen's start and back buttons to the PrepareMenu that the view model holds.
 */
using EZData;

public class PrepareContext : Context
{
    private ViewModel _viewModel;

    public PrepareContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    public void OnBtnStart()
    {
        // Both handlers look the menu up again on each press and need a PrepareMenu registered
        // with the view model.
        PrepareMenu menu = _viewModel.GetMenuByType(typeof(PrepareMenu)) as PrepareMenu;
        menu.OnBtnStart();
    }

    public void OnBtnBack()
    {
        PrepareMenu menu = _viewModel.GetMenuByType(typeof(PrepareMenu)) as PrepareMenu;
        menu.Back();
    }
}
