using EZData;

/// <summary>
/// The stage page's level list; picking a row chooses its level.
/// </summary>
public class StageMenuContext : Context
{
    private ViewModel _viewModel;

    public StageMenuContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    private readonly Collection<ItemInfo> _privateLevels = new Collection<ItemInfo>();
    public Collection<ItemInfo> Levels
    {
        get { return _privateLevels; }
    }

    public void OnBtnBack()
    {
        MissionMenu_Level menu = _viewModel.GetMenuByType(typeof(MissionMenu_Level)) as MissionMenu_Level;
        menu.OnBtnBack();
    }
}
