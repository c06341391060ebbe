/*
 * Relays the rank reward notice's close button to the RankRewardMenu that the view model holds.
 */
using EZData;

public class RankRewardContext : Context
{
    private ViewModel _viewModel;

    public RankRewardContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    public void OnBtnClose()
    {
        RankRewardMenu menu = _viewModel.GetMenuByType(typeof(RankRewardMenu)) as RankRewardMenu;
        menu.OnBtnClose();
    }
}
