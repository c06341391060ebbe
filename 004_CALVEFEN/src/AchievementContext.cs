/*
 * Drives the achievement panel: exposes the achievement list through a property and opens or
 * closes the panel window. On back, it lets the view model's achievement menu step back, then
 * swaps this panel for the main menu.
 */
using EZData;

public class AchievementContext : Context
{
    ViewModel _viewModel = null;
    public readonly Collection<AchievementInfo> _privateAchievement = new Collection<AchievementInfo>(34, false);
    public AchievementContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }   
    public Collection<AchievementInfo> Achievement
    {
        get
        {
            return _privateAchievement;
        }
    }

    public void OnShow(bool bShow)
    {
        if(bShow)
        {
            GameUIAPI.ShowWindow("Panel-Achievement", null, true, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-Achievement", null, false, false);
        }
    }

    public void OnBtnBack()
    {
        // Assumes the view model holds an AchievementMenu, since the cast result is used without a
        // null check.
        AchievementMenu pAchievementMenu = (_viewModel.GetMenuByType(typeof(AchievementMenu)) as AchievementMenu);
        pAchievementMenu.Back();
        GameUIAPI.ShowWindow("Panel-Achievement", null, false, false);
        GameUIAPI.ShowWindow("Panel-Mainmenu", null, false, true);
    }
}
