/*
 * Bound buttons call the OnBtn handlers, and each one only forwards to the main menu page. It
 * looks that page up from the ViewModel by type on every click, so the level checks, the page
 * switching and the analytics counting all happen in MainMenu and not here. The flags are EZData
 * Property<bool> values, each exposed as a Property object for bindings and as a plain bool over
 * it.
 */
using EZData;

/// <summary>
/// Main menu context: which entries flash as new, and their commands, which go to the main menu
/// page. Each flash starts off; NewGuideLevelFlash sets it once its guide allows, until the entry's
/// panel is first opened.
/// </summary>
public class MainContext : Context
{
    /// <summary>
    /// Kept only to find the MainMenu page when a button is clicked.
    /// </summary>
    private ViewModel _viewModel;

    public MainContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    public void OnBtnStore()
    {
        // The MainMenu page has to be registered with the ViewModel by the time of the click,
        // because the as cast gives null otherwise and the call below would then throw.
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.OnBtnStore();
    }

    public void OnBtnWarehouse()
    {
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.OnBtnWarehouse();
    }

    public void OnBtnMission()
    {
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.OnBtnMission();
    }

    public void OnBtnPVP()
    {
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.OnBtnPVP();
    }

    public void OnBtnAward()
    {
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.OnBtnAward();
    }

    /// <summary>
    /// This forwards like the others, but MainMenu.OnBtnXMODE shows the wave mode's context instead
    /// of a page.
    /// </summary>
    public void OnBtnXMODE()
    {
        MainMenu menu = _viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        menu.OnBtnXMODE();
    }

    /// <summary>
    /// Each flag is a readonly Property, so bindings made to it stay valid while only its value
    /// changes.
    /// </summary>
    private readonly Property<bool> _privateMallVisibleProperty = new Property<bool>();
    public Property<bool> MallVisibleProperty
    {
        get { return _privateMallVisibleProperty; }
    }
    /// <summary>
    /// Setting this goes through MallVisibleProperty, so a bound view and the code read the same
    /// value.
    /// </summary>
    public bool MallVisible
    {
        set { this.MallVisibleProperty.SetValue(value); }
        get { return this.MallVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateMissionVisibleProperty = new Property<bool>();
    public Property<bool> MissionVisibleProperty
    {
        get { return _privateMissionVisibleProperty; }
    }
    public bool MissionVisible
    {
        set { this.MissionVisibleProperty.SetValue(value); }
        get { return this.MissionVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateLotteryVisibleProperty = new Property<bool>();
    public Property<bool> LotteryVisibleProperty
    {
        get { return _privateLotteryVisibleProperty; }
    }
    public bool LotteryVisible
    {
        set { this.LotteryVisibleProperty.SetValue(value); }
        get { return this.LotteryVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privateAwardVisibleProperty = new Property<bool>();
    public Property<bool> AwardVisibleProperty
    {
        get { return _privateAwardVisibleProperty; }
    }
    public bool AwardVisible
    {
        set { this.AwardVisibleProperty.SetValue(value); }
        get { return this.AwardVisibleProperty.GetValue(); }
    }

    private readonly Property<bool> _privatePVPVisibleProperty = new Property<bool>();
    public Property<bool> PVPVisibleProperty
    {
        get { return _privatePVPVisibleProperty; }
    }
    public bool PVPVisible
    {
        set { this.PVPVisibleProperty.SetValue(value); }
        get { return this.PVPVisibleProperty.GetValue(); }
    }

    /// <summary>
    /// Same pattern as the other flags: a readonly Property with a plain bool accessor over it.
    /// </summary>
    private readonly Property<bool> _privateXMODEVisibleProperty = new Property<bool>();
    public Property<bool> XMODEVisibleProperty
    {
        get { return _privateXMODEVisibleProperty; }
    }
    public bool XMODEVisible
    {
        set { this.XMODEVisibleProperty.SetValue(value); }
        get { return this.XMODEVisibleProperty.GetValue(); }
    }
}
