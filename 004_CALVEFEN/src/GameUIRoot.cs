/*
 * Builds, in one constructor, the whole set of menu contexts for the UI and exposes each through
 * an auto-property with a private setter, so the rest of the game reaches every menu through this
 * one root. For example, UIMissionActive reads the score menu through viewModel.Context.scoreMenu.
 * Every context except PlayerInfoContext receives the ViewModel passed in. The charge menu's
 * PayCheck flag is set straight after that context is created. Because of that step,
 * GameApp.Instance and its Profile must already exist when this root is built.
 */
using UnityEngine;
using EZData;


/// <summary>
/// UI根
/// </summary>
public class GameUIRoot : Context
{
	/// <summary>
	/// Each context is created once, here, and the private setters leave no other place that can
	/// replace it. So each property returns the same instance for as long as this root lives.
	/// </summary>
	public GameUIRoot(ViewModel viewModel)
    {
	    mainMenu = new MainContext(viewModel);
		storeMenu = new StoreContext(viewModel);
		chargeMenu = new ChargeContext(viewModel);
        // The flag is the negation of the profile's flag. A profile PayCheck of false gives the
        // charge context true, and a profile value of true gives it false.
        chargeMenu.PayCheck = !GameApp.Instance.Profile.PayCheck;
		// This is the only context built without the view model, because its constructor takes no
		// argument.
		playerInfo = new PlayerInfoContext();
		warehouseMenu = new WarehouseContext(viewModel);
		missionMenu = new MissionContext(viewModel);
		prepareMenu = new PrepareContext(viewModel);
        turretsSelMenu = new TurretsSelContext(viewModel);
        stageMenu = new StageMenuContext(viewModel);
        scoreMenu = new ScoreMenuContext(viewModel);
        achievementMenu = new AchievementContext(viewModel);
        LoginGiftMenu = new LoginGiftContext(viewModel);
        RankRewardMenu = new RankRewardContext(viewModel);
        loginoutMenu = new LoginoutContext(viewModel);
        casinoMenu = new CCasinoMenuContext(viewModel);
		wavemodeMenu = new WaveModeContext(viewModel);
        wavePrepareMenu = new WavePrepareContext(viewModel);
		pvpModeMenu = new PVPModeContext(viewModel);
        pvpPrepareMenu = new PVPPrepareContext(viewModel);
        waveLevelScoreMenu = new WaveLevelScoreContext(viewModel);
        registUI = new RegistContext(viewModel);
        sdkUI = new SDKContext(viewModel);
        openUI = new OpenContext(viewModel);
        tutorialMenu = new TutorialContext(viewModel);
        pvpScoreMenu = new PVPScoreContext(viewModel);
        loginSelUI = new LoginSelContext(viewModel);
        settingsUI = new SettingsContext(viewModel);
        RankMainUI = new RankContext(viewModel);
		fbShareUI = new FBShareContext(viewModel);
        tipsUI = new GTipsContext(viewModel);
    }

	public MainContext mainMenu
	{
		get;
		private set;
	}

	public StoreContext storeMenu
	{
		get;
		private set;
	}

	public ChargeContext chargeMenu
	{
		get;
		private set;
	}
	
	public AchievementContext achievementMenu
	{
        get;
        private set;
    }

	public LoginGiftContext LoginGiftMenu
    {
        get;
        private set;
    }

    public RankRewardContext RankRewardMenu
    {
        get;
        private set;
    }

    public LoginoutContext loginoutMenu
    {
        get;
        private set;
    }

    public WaveModeContext wavemodeMenu
    {
        get;
        private set;
    }
	public PVPModeContext pvpModeMenu
    {
        get;
        private set;
    }

	public PVPPrepareContext pvpPrepareMenu
    {
        get;
        private set;
    }

    public WaveLevelScoreContext waveLevelScoreMenu
    {
        get;
        private set;
    }
	
    public PlayerInfoContext playerInfo
	{
		get;
		private set;
	}

	public WarehouseContext warehouseMenu
	{
		get;
		private set;
	}

	public MissionContext missionMenu
	{
		get;
		private set;
	}

	public PrepareContext prepareMenu
	{
		get;
		private set;
	}

    public TurretsSelContext turretsSelMenu
	{
		get;
		private set;
	}

    public WavePrepareContext wavePrepareMenu
    {
        get;
        private set;
    }

	public StageMenuContext stageMenu
	{
		get;
		private set;
	}
	
	public ScoreMenuContext scoreMenu
	{
		get;
		private set;
	}

    public CCasinoMenuContext casinoMenu
    {
        get;
        private set;
    }

    /// <summary>
    /// The properties below follow the same rule as those above: any code can read them, and only
    /// this class can assign them, which it does in the constructor.
    /// </summary>
    public RegistContext registUI
    {
        get;
        private set;
    }
    public SDKContext sdkUI
    {
        get;
        private set;
    }

    public OpenContext openUI
    {
        get;
        private set;
    }

    public TutorialContext tutorialMenu
    {
        get;
        private set;
    }

    public PVPScoreContext pvpScoreMenu
    {
        get;
        private set;
    }

    public LoginSelContext loginSelUI
    {
        get;
        private set;
    }

    public SettingsContext settingsUI
    {
        get;
        private set;
    }

    public RankContext RankMainUI
    {
        get;
        private set;
    }
	public FBShareContext fbShareUI
	{
		get;
		private set;
	}
    public GTipsContext tipsUI
    {
        get;
        private set;
    }
}
