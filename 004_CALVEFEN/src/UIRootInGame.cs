/*
 * Builds the root data context for the in-game UI by creating one sub-context per in-game menu or
 * panel and exposing each through a property that only this class can set. Sub-contexts that need
 * to call back into the scene get the ViewModelInGame passed in. chargeMenu gets null instead, and
 * its PayCheck is set to the opposite of the profile's PayCheck. ViewModelInGame creates this
 * object in Awake and binds it to the view.
 */
using EZData;
public class UIRootInGame : Context
{
    public FpsMenuUi fpsMenu { get; private set; }
    public MissionUi missionMenu { get; private set; }
    public BuyInGameUi buyMenu { get; private set; }
    public WaveChangeWeaponUi wavechangeweaponMenu { get; private set; }
    public WaveGiftInGameUi waveGiftMenu { get; private set; }
    public PropfileUi propfileMenu { get; private set; }
    public ContinueMenuUi continueMenu { get; private set; }
    public HintMenuUi hintMenu { get; private set; }
    public RoundUI roundUI { get; private set; }
    public ConfigUI configUI { get; private set; }
    public TalkUI talkUI { get; private set; }
    public PicUI picUI { get; private set; }
    public ModeTutorialContext ModeTutorialUI { get; private set; }
    public ChargeContext chargeMenu { get; private set; }
    public EliteShowUi eliteShowMenu { get; private set; }

    /// <summary>
    /// This constructor reads GameApp.Instance.Profile, so the profile must already be loaded when
    /// it runs.
    /// </summary>
    public UIRootInGame(ViewModelInGame viewModel)
    {
        this.fpsMenu = new FpsMenuUi();

        this.missionMenu = new MissionUi();

        this.buyMenu = new BuyInGameUi();

        this.wavechangeweaponMenu = new WaveChangeWeaponUi();

        this.waveGiftMenu = new WaveGiftInGameUi();

        this.propfileMenu = new PropfileUi();

        this.continueMenu = new ContinueMenuUi();

        this.hintMenu = new HintMenuUi();

        this.roundUI = new RoundUI(viewModel);

        this.configUI = new ConfigUI(viewModel);

        this.talkUI = new TalkUI(viewModel);

        this.picUI = new PicUI(viewModel);

        this.ModeTutorialUI = new ModeTutorialContext(viewModel);

        this.chargeMenu = new ChargeContext(null);
        this.chargeMenu.PayCheck = !GameApp.Instance.Profile.PayCheck;

        this.eliteShowMenu = new EliteShowUi();
    }
}
