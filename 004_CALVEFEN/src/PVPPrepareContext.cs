/*
 * Binds the PVP prepare panel: Name and Level are bindable properties that PVPModeMenu.OnMatch
 * fills from the matched role. Each button command looks up the PVPModeMenu through the view model
 * when it is pressed and hands the press on to it, so the fight, the self-challenge and closing
 * the panel all run in that page.
 */
using EZData;

/// <summary>
/// The PVP fight's prepare panel: the matched player, and the start and back commands, which go to
/// the PVP page.
/// </summary>
public class PVPPrepareContext : Context
{
    /// <summary>
    /// The view model is kept only to find the PVP page when a button is pressed.
    /// </summary>
    private ViewModel _viewModel;

    public PVPPrepareContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        set { this.NameProperty.SetValue(value); }
        get { return this.NameProperty.GetValue(); }
    }

    private readonly Property<int> _privateLevelProperty = new Property<int>();
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    public int Level
    {
        set { this.LevelProperty.SetValue(value); }
        get { return this.LevelProperty.GetValue(); }
    }

    public void OnBtnStart()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnStartFight();
    }

    public void OnBtnChallengeYouself()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnChallengeYouself();
    }

    public void OnBtnBack()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnClosePrepare();
    }
}
