/*
 * Holds the bindable state of the PVP mode screen and turns its button events into calls on the
 * PVPModeMenu. Each value lives in an EZData Property or Collection field and is exposed twice: as
 * the Property itself for binding, and as a plain wrapper that reads and writes through GetValue
 * and SetValue. Every handler fetches the menu from the ViewModel given to the constructor and
 * forwards to it. The weapon, rank and record tabs share four checked flags, which UncheckButton
 * resets together before a tab is marked.
 */
using EZData;

public class PVPModeContext : Context
{
    /// <summary>
    /// Source of the PVPModeMenu; handlers look the menu up here on each call instead of keeping a
    /// reference to it.
    /// </summary>
    private ViewModel _viewModel;

    private readonly Property<int> _privateBaseLevelProperty = new Property<int>();

    private readonly Property<int> _privateRankProperty = new Property<int>();

    private readonly Property<string> _privateTicketProperty = new Property<string>();

    private readonly Property<string> _privateTicketRecoverTimesProperty = new Property<string>();

    /// <summary>
    /// The detail and panel properties start with fresh instances, so their getters return an
    /// object before anything is assigned.
    /// </summary>
    private readonly Property<BaseLevelUpDetail> _privateBaseLevelUpDetailProperty =
        new Property<BaseLevelUpDetail>(new BaseLevelUpDetail());

    private readonly Property<PVPWeaponPanel> _privateWeaponPanelProperty =
        new Property<PVPWeaponPanel>(new PVPWeaponPanel());

    private readonly Property<PVPTowerPanel> _privateTowerPanelProperty =
        new Property<PVPTowerPanel>(new PVPTowerPanel());

    private readonly Property<PVPZombiePanel> _privateZombiePanelProperty =
        new Property<PVPZombiePanel>(new PVPZombiePanel());

    private readonly Property<PVPRankPanel> _privateRankPanelProperty =
        new Property<PVPRankPanel>(new PVPRankPanel());

    private readonly Property<PVPRecordPanel> _privateRecordPanelProperty =
        new Property<PVPRecordPanel>(new PVPRecordPanel());

    private readonly Collection<PVPPointInfo> _privateZombiePointList = new Collection<PVPPointInfo>();

    private readonly Collection<PVPPointInfo> _privateTowerPointList = new Collection<PVPPointInfo>();

    private readonly Collection<PVPEndUpgradeNotification> _privateEndUpgradeNotificationProperty = new Collection<PVPEndUpgradeNotification>();

    private readonly Property<PVPBaseEndUpgradeNotification> _privateBaseEndUpgradeNotificationProperty =
        new Property<PVPBaseEndUpgradeNotification>(new PVPBaseEndUpgradeNotification());

    private readonly Collection<NewGuideTip> _privateGuideTip = new Collection<NewGuideTip>(100, false);

    /// <summary>
    /// Tab flags, all false at start; the tab handlers below set at most one of weapon, rank and
    /// record to true after clearing the rest.
    /// </summary>
    private readonly Property<bool> _privateWeaponCheckedProperty = new Property<bool>(false);

    private readonly Property<bool> _privateRankCheckedProperty = new Property<bool>(false);

    private readonly Property<bool> _privateRecordCheckedProperty = new Property<bool>(false);

    private readonly Property<bool> _privateNoneCheckedProperty = new Property<bool>(false);

    private readonly Property<bool> _privateNewImgProperty = new Property<bool>();
    
    public PVPModeContext(ViewModel viewModel)
    {
        _viewModel = viewModel;
    }

    public Property<int> BaseLevelProperty
    {
        get { return _privateBaseLevelProperty; }
    }

    /// <summary>
    /// Setting BaseLevel writes into the same Property object that BaseLevelProperty returns, so
    /// the wrapper and the bound Property always agree; every wrapper below follows this pattern.
    /// </summary>
    public int BaseLevel
    {
        get { return BaseLevelProperty.GetValue(); }
        set { BaseLevelProperty.SetValue(value); }
    }

    public Property<int> RankProperty
    {
        get { return _privateRankProperty; }
    }

    public int Rank
    {
        get { return RankProperty.GetValue(); }
        set { RankProperty.SetValue(value); }
    }

    public Property<string> TicketProperty
    {
        get { return _privateTicketProperty; }
    }

    public string Ticket
    {
        get { return TicketProperty.GetValue(); }
        set { TicketProperty.SetValue(value); }
    }
    
    public Property<string> TicketRecoverTimesProperty
    {
        get { return _privateTicketRecoverTimesProperty; }
    }

    public string TicketRecoverTimes
    {
        get { return TicketRecoverTimesProperty.GetValue(); }
        set { TicketRecoverTimesProperty.SetValue(value); }
    }
    
    public Property<BaseLevelUpDetail> BaseLevelUpDetailProperty
    {
        get { return _privateBaseLevelUpDetailProperty; }
    }

    public BaseLevelUpDetail BaseLevelUpDetail
    {
        get { return BaseLevelUpDetailProperty.GetValue(); }
        set { BaseLevelUpDetailProperty.SetValue(value); }
    }

    public Property<PVPWeaponPanel> WeaponPanelProperty
    {
        get { return _privateWeaponPanelProperty; }
    }

    public PVPWeaponPanel WeaponPanel
    {
        get { return WeaponPanelProperty.GetValue(); }
        set { WeaponPanelProperty.SetValue(value); }
    }

    public Property<PVPTowerPanel> TowerPanelProperty
    {
        get { return _privateTowerPanelProperty; }
    }

    public PVPTowerPanel TowerPanel
    {
        get { return TowerPanelProperty.GetValue(); }
        set { TowerPanelProperty.SetValue(value); }
    }

    public Property<PVPZombiePanel> ZombiePanelProperty
    {
        get { return _privateZombiePanelProperty; }
    }

    public PVPZombiePanel ZombiePanel
    {
        get { return ZombiePanelProperty.GetValue(); }
        set { ZombiePanelProperty.SetValue(value); }
    }

    public Property<PVPRankPanel> RankPanelProperty
    {
        get { return _privateRankPanelProperty; }
    }

    public PVPRankPanel RankPanel
    {
        get { return RankPanelProperty.GetValue(); }
        set { RankPanelProperty.SetValue(value); }
    }

    public Property<PVPRecordPanel> RecordPanelProperty
    {
        get { return _privateRecordPanelProperty; }
    }

    public PVPRecordPanel RecordPanel
    {
        get { return RecordPanelProperty.GetValue(); }
        set { RecordPanelProperty.SetValue(value); }
    }

    /// <summary>
    /// The point lists have only a getter, so callers change their contents rather than replace
    /// them.
    /// </summary>
    public Collection<PVPPointInfo> ZombiePointList
    {
        get { return _privateZombiePointList; }
    }
    
    public Collection<PVPPointInfo> TowerPointList
    {
        get { return _privateTowerPointList; }
    }
    
    /// <summary>
    /// Despite the singular name this is a Collection, unlike BaseEndUpgradeNotification, which
    /// holds a single value in a Property.
    /// </summary>
    public Collection<PVPEndUpgradeNotification> EndUpgradeNotification
    {
        get { return _privateEndUpgradeNotificationProperty; }
    }

    public Property<PVPBaseEndUpgradeNotification> BaseEndUpgradeNotificationProperty
    {
        get { return _privateBaseEndUpgradeNotificationProperty; }
    }

    public PVPBaseEndUpgradeNotification BaseEndUpgradeNotification
    {
        get { return BaseEndUpgradeNotificationProperty.GetValue(); }
        set { BaseEndUpgradeNotificationProperty.SetValue(value); }
    }

    public Collection<NewGuideTip> GuideTip
    {
        get { return _privateGuideTip; }
    }

    public Property<bool> WeaponCheckedProperty
    {
        get { return _privateWeaponCheckedProperty; }
    }

    public bool WeaponChecked
    {
        get { return WeaponCheckedProperty.GetValue(); }
        set { WeaponCheckedProperty.SetValue(value); }
    }
    
    public Property<bool> RankCheckedProperty
    {
        get { return _privateRankCheckedProperty; }
    }

    public bool RankChecked
    {
        get { return RankCheckedProperty.GetValue(); }
        set { RankCheckedProperty.SetValue(value); }
    }
    
    public Property<bool> RecordCheckedProperty
    {
        get { return _privateRecordCheckedProperty; }
    }

    public bool RecordChecked
    {
        get { return RecordCheckedProperty.GetValue(); }
        set { RecordCheckedProperty.SetValue(value); }
    }
    
    public Property<bool> NoneCheckedProperty
    {
        get { return _privateNoneCheckedProperty; }
    }

    public bool NoneChecked
    {
        get { return NoneCheckedProperty.GetValue(); }
        set { NoneCheckedProperty.SetValue(value); }
    }
    
    public Property<bool> NewImgProperty
    {
        get { return _privateNewImgProperty; }
    }

    public bool NewImg
    {
        get { return NewImgProperty.GetValue(); }
        set { NewImgProperty.SetValue(value); }
    }

    /// <summary>
    /// Clears all four flags, NoneChecked included; the tab handlers call this before setting their
    /// own flag so the previous tab's flag never stays set beside the new one.
    /// </summary>
    public void UncheckButton()
    {
        NoneChecked = false;
        WeaponChecked = false;
        RankChecked = false;
        RecordChecked = false;
    }
    
    /// <summary>
    /// Both branches pass the same arguments except the last, which always equals bShow; for
    /// example OnShow(false) calls ShowWindow("Panel-PVPMode", null, false, false).
    /// </summary>
    public void OnShow(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-PVPMode", null,false,true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-PVPMode", null,false,false);
        }
        
    }

    public void OnBtnBack()
    {
        // Relies on GetMenuByType returning a PVPModeMenu; with any other result the as cast gives
        // null and the call on it throws a NullReferenceException. The same lookup and
        // precondition repeat in every handler below.
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.Back();
    }

    public void OnBtnPrepareMenu()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnPrepareMenu();
    }
    
    public void OnBtnChallengeYouself()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnChallengeYouself();
    }

    public void OnBtnBaseLevelUp()
    {
        // Opening and confirming are split: this forwards to the menu's OnBtnBaseLevelUp, while
        // OnBtnConfirmBaseLevelUp is the one that calls SendBaseLevelUp.
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnBaseLevelUp();
    }
    
    public void OnBtnConfirmBaseLevelUp()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendBaseLevelUp();
    }
    
    public void OnBtnSpeedUp()
    {
        // Same split as the base level-up: this forwards to the menu's OnBtnSpeedUp, and
        // OnBtnConfirmSpeedUp calls SendBaseSpeedUp.
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnSpeedUp();
    }

    public void OnBtnConfirmSpeedUp()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendBaseSpeedUp();
    }

    public void OnBtnCheckWeapons()
    {
        // A click on the weapon tab while it is already checked returns at once; for example two
        // clicks in a row reach menu.OnBtnCheckWeapons only once.
        if (WeaponChecked)
        {
            return;
        }
        // Clearing comes before setting WeaponChecked, otherwise UncheckButton would reset the
        // flag just set.
        UncheckButton();
        WeaponChecked = true;
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCheckWeapons();
    }

    public void OnBtnCheckTower()
    {
        // The tower view has no flag of its own: it clears every flag, leaves all four false, and
        // has no early return, so each click reaches the menu.
        UncheckButton();
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCheckTower();
    }
    
    public void OnBtnCheckZombies()
    {
        // Works like the tower handler: all flags end false and every click is forwarded.
        UncheckButton();
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCheckZombies();
    }
    
    public void OnBtnCheckRank()
    {
        // Same guard as the weapon tab: repeated clicks on an already checked rank tab are
        // ignored.
        if (RankChecked)
        {
            return;
        }
        // Clear first, then mark, so RankChecked ends as the only true flag.
        UncheckButton();   
        RankChecked = true;
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCheckRank();
    }

    public void OnBtnCheckRecord()
    {
        // Same guard as the weapon and rank tabs.
        if (RecordChecked)
        {
            return;
        }
        UncheckButton();
        // After this line RecordChecked is the only true flag.
        RecordChecked = true;
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCheckRecord();
    }

    public void OnClose()
    {
        // Flags are cleared before menu.Reset, so no tab stays marked once the screen closes.
        UncheckButton();
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.Reset();  
    }
    
    //因为塔的界面有一部分是占用ui的，所以再次收到关闭事件的时候需要注意
    public void OnCloseTower()
    {
        // Clears the flags as OnClose does, but calls the menu's OnCloseTower instead of Reset.
        UncheckButton();
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnCloseTower();   
    }

    public void OnBtnConfirmUpgradeTower()
    {
        // The tower and zombie confirms send straight to the menu and leave the checked flags
        // untouched.
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendUpgradeTower();
    }
    
    public void OnBtnConfirmUpgradeZombie()
    {
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendUpgradeZombie();
    }

    public void OnBtnCloseEndUpgradeNotification()
    {
        // Closing the end-of-upgrade notice is handled by the menu; this context neither clears
        // nor changes the EndUpgradeNotification collection itself.
        PVPModeMenu menu = _viewModel.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCloseEndUpgradeNotification();
    }
}
