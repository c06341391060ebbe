using EZData;

public class LoginGiftContext : Context
{
    public LoginGiftContext(ViewModel viewModel)
    {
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
}
