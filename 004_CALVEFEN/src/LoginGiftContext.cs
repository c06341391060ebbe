using EZData;

/// <summary>
/// The login gift notice, which the main menu pops up when the server has sent one. Closing it
/// lets the next pending notice pop.
/// </summary>
public class LoginGiftContext : Context
{
    private ViewModel _viewModel;

    public LoginGiftContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    public void OnShow(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-LoginGift", null, true, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-LoginGift", null, true, false);
        }
    }

    public void OnBtnClose()
    {
        OnShow(false);
        _viewModel.EndPop();
        _viewModel.PopMenu();
    }
}
