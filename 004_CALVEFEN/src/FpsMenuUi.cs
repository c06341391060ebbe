/*
 * Holds the state of the in-game first-person HUD as EZData Property and Collection fields, each
 * read and written through GetValue and SetValue. It also handles the HUD's buttons, most of which
 * only set the player FpsLayer's CurPressedButton once any guide helper allows the action. OnShow
 * opens or closes named GameUIAPI windows and recomputes flags from the profile and the scene.
 * FpsLayerEx and PropsLayerEx fetch the player's layers from Level.Instance on first use and keep
 * them. Update copies the profile's money and coin totals into properties on each call.
 */
using System;
using UnityEngine;
using EZData;
using CALVEFEN;
using Vectrosity;

//------------------------------FPS UI------------------------------
public class FpsMenuUi : Context
{
    /// <summary>
    /// Filled on first use by FpsLayerEx and then kept for the life of this object; nothing in this
    /// class sets it back to null.
    /// </summary>
    private PlayerController.FpsLayer mFpsLayer = null;
    /// <summary>
    /// Filled on first use by PropsLayerEx and kept in the same way; no code in this class clears
    /// it.
    /// </summary>
    private PlayerController.PropsLayer mPropsLayer = null;

    /// <summary>
    /// Only Step0 and Step1 are given values here; every other property keeps the default from its
    /// field initializer.
    /// </summary>
    public FpsMenuUi()
    {
        this.Step0 = true;
        this.Step1 = true;
    }

    /// <summary>
    /// Every HUD value below follows one pattern: a readonly Property field, an accessor returning
    /// the Property object itself, and a plain wrapper that goes through GetValue and SetValue.
    /// </summary>
    readonly Property<String> _bulletsInfo = new Property<String>();
    public Property<String> BulletsInfoProperty { get { return _bulletsInfo; } }
    public String BulletsInfo
    {
        get { return BulletsInfoProperty.GetValue(); }
        set { BulletsInfoProperty.SetValue(value); }
    }

    /// <summary>
    /// A float fraction. No code in this class sets it, so its range is up to the callers that
    /// write it.
    /// </summary>
    readonly Property<float> _magPercent = new Property<float>();
    public Property<float> MagPercentProperty { get { return _magPercent; } }
    public float MagPercent
    {
        get { return MagPercentProperty.GetValue(); }
        set { MagPercentProperty.SetValue(value); }
    }

    /// <summary>
    /// This property and GainGunTipPercent1 below are two separate floats with no link between them
    /// in this class.
    /// </summary>
    readonly Property<float> _gainGunTipPercent = new Property<float>();
    public Property<float> GainGunTipPercentProperty { get { return _gainGunTipPercent; } }
    public float GainGunTipPercent
    {
        get { return GainGunTipPercentProperty.GetValue(); }
        set { GainGunTipPercentProperty.SetValue(value); }
    }

    readonly Property<float> _gainGunTipPercent1 = new Property<float>();
    public Property<float> GainGunTipPercent1Property { get { return _gainGunTipPercent1; } }
    public float GainGunTipPercent1
    {
        get { return GainGunTipPercent1Property.GetValue(); }
        set { GainGunTipPercent1Property.SetValue(value); }
    }

    /// <summary>
    /// Built with the arguments 4 and false. No code in this class adds to it or reads it, so its
    /// items come from elsewhere.
    /// </summary>
    readonly Collection<PropInGame> _propsSet = new Collection<PropInGame>(4, false);
    public Collection<PropInGame> PropsSet { get { return _propsSet; } }

    /// <summary>
    /// Built like PropsSet but with 0 as the first argument; this class does not fill it either.
    /// </summary>
    readonly Collection<TurretInGame> _turretsSet = new Collection<TurretInGame>(0, false);
    public Collection<TurretInGame> TurretsSet { get { return _turretsSet; } }

    readonly Property<float> _energyPercent = new Property<float>();
    public Property<float> EnergyPercentProperty { get { return _energyPercent; } }
    public float EnergyPercent
    {
        get { return EnergyPercentProperty.GetValue(); }
        set { EnergyPercentProperty.SetValue(value); }
    }

    readonly Property<String> _energyCurrent = new Property<String>();
    public Property<String> EnergyCurrentProperty { get { return _energyCurrent; } }
    public String EnergyCurrent
    {
        get { return EnergyCurrentProperty.GetValue(); }
        set { EnergyCurrentProperty.SetValue(value); }
    }

    /// <summary>
    /// A string, not a bool, even though the name reads like a flag; its text is set outside this
    /// class.
    /// </summary>
    readonly Property<String> _turretCanPlace = new Property<String>();
    public Property<String> TurretCanPlaceProperty { get { return _turretCanPlace; } }
    public String TurretCanPlace
    {
        get { return TurretCanPlaceProperty.GetValue(); }
        set { TurretCanPlaceProperty.SetValue(value); }
    }

    readonly Property<bool> _stayStationShow = new Property<bool>();
    public Property<bool> StayStationShowProperty { get { return _stayStationShow; } }
    public bool StayStationShow
    {
        get { return StayStationShowProperty.GetValue(); }
        set { StayStationShowProperty.SetValue(value); }
    }

    /// <summary>
    /// Starts explicitly false, so the ammo widget stays off until some caller sets it.
    /// </summary>
    readonly Property<bool> _showAmmo = new Property<bool>(false);
    public Property<bool> ShowAmmoProperty { get { return _showAmmo; } }
    public bool ShowAmmo
    {
        get { return ShowAmmoProperty.GetValue(); }
        set { ShowAmmoProperty.SetValue(value); }
    }

    readonly Property<String> _ammoCount = new Property<String>();
    public Property<String> AmmoCountProperty { get { return _ammoCount; } }
    public String AmmoCount
    {
        get { return AmmoCountProperty.GetValue(); }
        set { AmmoCountProperty.SetValue(value); }
    }

    readonly Property<String> _ammoSprite = new Property<String>();
    public Property<String> AmmoSpriteProperty { get { return _ammoSprite; } }
    public String AmmoSprite
    {
        get { return AmmoSpriteProperty.GetValue(); }
        set { AmmoSpriteProperty.SetValue(value); }
    }

    /// <summary>
    /// Starts at 1.0f. Other floats such as MagPercent use the Property default.
    /// </summary>
    readonly Property<float> _HPPercent = new Property<float>(1.0f);
    public Property<float> HPPercentProperty { get { return _HPPercent; } }
    public float HPPercent
    {
        get { return HPPercentProperty.GetValue(); }
        set { HPPercentProperty.SetValue(value); }
    }

    readonly Property<float> _stayPositionCount = new Property<float>();
    public Property<float> StayPositionCountProperty { get { return _stayPositionCount; } }
    public float StayPositionCount
    {
        get { return StayPositionCountProperty.GetValue(); }
        set { StayPositionCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Starts explicitly false, like ShowAmmo.
    /// </summary>
    readonly Property<bool> _enableStayPosition = new Property<bool>(false);
    public Property<bool> EnableStayPositionProperty { get { return _enableStayPosition; } }
    public bool EnableStayPosition
    {
        get { return EnableStayPositionProperty.GetValue(); }
        set { EnableStayPositionProperty.SetValue(value); }
    }

    readonly Property<bool> _screenVisible = new Property<bool>();
    public Property<bool> ScreenVisibleProperty { get { return _screenVisible; } }
    public bool ScreenVisible
    {
        get { return ScreenVisibleProperty.GetValue(); }
        set { ScreenVisibleProperty.SetValue(value); }
    }

    readonly Property<bool> _eyeVisible = new Property<bool>();
    public Property<bool> EyeVisibleProperty { get { return _eyeVisible; } }
    public bool EyeVisible
    {
        get { return EyeVisibleProperty.GetValue(); }
        set { EyeVisibleProperty.SetValue(value); }
    }

    readonly Property<bool> _polluteVisible = new Property<bool>();
    public Property<bool> PolluteVisibleProperty { get { return _polluteVisible; } }
    public bool PolluteVisible
    {
        get { return PolluteVisibleProperty.GetValue(); }
        set { PolluteVisibleProperty.SetValue(value); }
    }

    readonly Property<bool> _visibleStayPosition = new Property<bool>();
    public Property<bool> VisibleStayPositionProperty { get { return _visibleStayPosition; } }
    public bool VisibleStayPosition
    {
        get { return VisibleStayPositionProperty.GetValue(); }
        set { VisibleStayPositionProperty.SetValue(value); }
    }

    /// <summary>
    /// OnShow writes either "getout_B" or "getout" here, depending on whether the player currently
    /// has a StayStation.
    /// </summary>
    readonly Property<string> _inoutStay = new Property<string>();
    public Property<string> InOutStayProperty { get { return _inoutStay; } }
    public string InOutStay
    {
        get { return InOutStayProperty.GetValue(); }
        set { InOutStayProperty.SetValue(value); }
    }

    /// <summary>
    /// OnShow sets this. It is true only when the player has a StayStation and the scene holds more
    /// than one StayStation.
    /// </summary>
    readonly Property<bool> _showFastMove = new Property<bool>(false);
    public Property<bool> ShowFastMoveProperty { get { return _showFastMove; } }
    public bool ShowFastMove
    {
        get { return ShowFastMoveProperty.GetValue(); }
        set { ShowFastMoveProperty.SetValue(value); }
    }

    /// <summary>
    /// The constructor sets Step0 and Step1 to true. This class never changes them after that.
    /// </summary>
    readonly Property<bool> _step0 = new Property<bool>();
    public Property<bool> Step0Property { get { return _step0; } }
    public bool Step0
    {
        get { return Step0Property.GetValue();}
        set { Step0Property.SetValue(value);}
    }

    readonly Property<bool> _step1 = new Property<bool>();
    public Property<bool> Step1Property { get { return _step1; } }
    public bool Step1
    {
        get { return Step1Property.GetValue();}
        set { Step1Property.SetValue(value);}
    }

    readonly Property<string> _victoryBg = new Property<string>();
    public Property<string> VictoryBgProperty { get { return _victoryBg; } }
    public string VictoryBg
    {
        get { return VictoryBgProperty.GetValue();}
        set { VictoryBgProperty.SetValue(value);}
    }

    readonly Property<bool> _showFireButton = new Property<bool>();
    public Property<bool> ShowFireButtonProperty { get { return _showFireButton; } }
    public bool ShowFireButton
    {
        get { return ShowFireButtonProperty.GetValue(); }
        set { ShowFireButtonProperty.SetValue(value); }
    }

    readonly Property<bool> _sightShow = new Property<bool>();
    public Property<bool> SightShowProperty { get { return _sightShow; } }
    public bool SightShow
    {
        get { return SightShowProperty.GetValue(); }
        set { SightShowProperty.SetValue(value); }
    }

    readonly Property<string> _sightIcon = new Property<string>();
    public Property<string> SightIconProperty { get { return _sightIcon; } }
    public string SightIcon
    {
        get { return SightIconProperty.GetValue(); }
        set { SightIconProperty.SetValue(value); }
    }

    readonly Property<float> _sightScaleX = new Property<float>();
    public Property<float> SightScaleXProperty { get { return _sightScaleX; } }
    public float SightScaleX
    {
        get { return SightScaleXProperty.GetValue(); }
        set { SightScaleXProperty.SetValue(value); }
    }
    readonly Property<float> _sightScaleY = new Property<float>();
    public Property<float> SightScaleYProperty { get { return _sightScaleY; } }
    public float SightScaleY
    {
        get { return SightScaleYProperty.GetValue(); }
        set { SightScaleYProperty.SetValue(value); }
    }

    /// <summary>
    /// The Property accessor is named HintSightColorProperty, but the plain wrapper is named
    /// SightColor; both work on the same field.
    /// </summary>
    readonly EZData.Property<Color> _hintSightColor = new EZData.Property<Color>();
    public EZData.Property<Color> HintSightColorProperty { get { return _hintSightColor; } }
    public Color SightColor
    {
        get { return HintSightColorProperty.GetValue(); }
        set { HintSightColorProperty.SetValue(value); }
    }

    /// <summary>
    /// OnShow recomputes this on every show. It is true only in Normal game mode when the profile
    /// has a CurrentLevelConfig.
    /// </summary>
    readonly Property<bool> _showMissionButton = new Property<bool>();
    public Property<bool> ShowMissionButtonProperty { get { return _showMissionButton; } }
    public bool ShowMissionButton
    {
        get { return ShowMissionButtonProperty.GetValue(); }
        set { ShowMissionButtonProperty.SetValue(value); }
    }

    //EX
    readonly Property<string> _useTip = new Property<string>();
    public Property<string> UseTipProperty { get { return _useTip; } }
    public string UseTip
    {
        get { return UseTipProperty.GetValue(); }
        set { UseTipProperty.SetValue(value); }
    }

    readonly Property<Color> _useTipColor = new Property<Color>();
    public Property<Color> UseTipColorProperty { get { return _useTipColor; } }
    public Color UseTipColor
    {
        get { return UseTipColorProperty.GetValue(); }
        set { UseTipColorProperty.SetValue(value); }
    }

    readonly Property<bool> _turretDeleteShow = new Property<bool>();
    public Property<bool> TurretDeleteShowProperty { get { return _turretDeleteShow; } }
    public bool TurretDeleteShow
    {
        get { return TurretDeleteShowProperty.GetValue(); }
        set { TurretDeleteShowProperty.SetValue(value); }
    }

    /// <summary>
    /// OnShow sets this to true only when the profile holds an Exp-category card whose Count is
    /// above zero.
    /// </summary>
    readonly Property< bool> _exp2V = new Property<bool>();
    public Property<bool> exp2VProperty { get { return _exp2V; } }
    public bool exp2V
    {
        get { return exp2VProperty.GetValue(); }
        set { exp2VProperty.SetValue(value); }
    }

    /// <summary>
    /// Set the same way as exp2V, using the Money-category card.
    /// </summary>
    readonly Property<bool> _money2V = new Property<bool>();
    public Property<bool> money2VProperty { get { return _money2V; } }
    public bool money2V
    {
        get { return money2VProperty.GetValue(); }
        set { money2VProperty.SetValue(value); }
    }

    readonly Property<bool> _directionTowerShow = new Property<bool>();
    public Property<bool> DirectionTowerShowProperty { get { return _directionTowerShow; } }
    public bool DirectionTowerShow
    {
        get { return DirectionTowerShowProperty.GetValue(); }
        set { DirectionTowerShowProperty.SetValue(value); }
    }

    readonly Property<bool> _bNewbieTurretshow = new Property<bool>();
    public Property<bool> bNewbieTurretshowProperty { get { return _bNewbieTurretshow; } }
    public bool bNewbieTurretshow
    {
        get { return bNewbieTurretshowProperty.GetValue(); }
        set { bNewbieTurretshowProperty.SetValue(value); }
    }

    readonly Property<float> _bloodPercentProperty = new Property<float>();
    public Property<float> BloodPercentProperty { get { return _bloodPercentProperty; } }
    public float BloodPercent
    {
        get { return BloodPercentProperty.GetValue(); }
        set { BloodPercentProperty.SetValue(value); }
    }

    /// <summary>
    /// OnShow sets this to false at the start of every call, whether it is showing or hiding the
    /// HUD.
    /// </summary>
    readonly Property<bool> _bossUiVProperty = new Property<bool>();
    public Property<bool> BossUiVProperty { get { return _bossUiVProperty; } }
    public bool BossUiV
    {
        get { return BossUiVProperty.GetValue(); }
        set { BossUiVProperty.SetValue(value); }
    }

    readonly Property<String> _bossImgProperty = new Property<String>();
    public Property<String> BossImgProperty { get { return _bossImgProperty; } }
    public String BossImg
    {
        get { return BossImgProperty.GetValue(); }
        set { BossImgProperty.SetValue(value); }
    }

    readonly Property<String> _bossBloodProperty = new Property<String>();
    public Property<String> BossBloodProperty { get { return _bossBloodProperty; } }
    public String BossBlood
    {
        get { return BossBloodProperty.GetValue(); }
        set { BossBloodProperty.SetValue(value); }
    }

    /// <summary>
    /// Tells the guide helper, if there is one, that the item-use step is done, and then sends the
    /// tactics layer back to the FPS view. Level.Instance.Player is used without a null check.
    /// </summary>
    public void OnBack()
    {
        if (NewGuideHelper.Instance != null)
        {
            NewGuideHelper.Instance.FinishUseItemBack();
        }

        Level.Instance.Player.m_layerTacticsView.BackToFPSView();
    }

    public void OnEnterDeleteTurret()
    {
        // The true argument is passed to the tactics layer as it is. This handler does not test
        // any guide gate first.
        Level.Instance.Player.m_layerTacticsView.EnterDeleteTurret(true);
    }

    //Evil
    public void OnEnterEvilForward()
    {
        // The four directional handlers below only write their own names to the Unity log and do
        // nothing else.
        Debug.Log("OnEnterEvilForward");
    }
    public void OnEnterEvilBack()
    {
        Debug.Log("OnEnterEvilBack");
    }

    public void OnEnterEvilLeft()
    {
        Debug.Log("OnEnterEvilLeft");
    }
    public void OnEnterEvilRight()
    {
        Debug.Log("OnEnterEvilRight");
    }
    //Evil-end
    public void OnShow(bool bShow)
    {
        // The boss UI is reset before either branch, so showing or hiding the HUD always clears
        // it.
        this.BossUiV = false;

        if (bShow)
        {
            // The wave panel only takes part in Round mode. In any other mode it is neither shown
            // nor hidden here.
            if (Level.Instance.m_mode == CALVEFEN.LevelMode.Round)
            {
                GameUIAPI.ShowWindow("Panel-wave", null, false, true);
            }
            
            GameUIAPI.ShowWindow("Panel-FPS", null, false, true);

            // Each lookup can return null when the profile has no card of that category. The
            // checks below treat null the same as a zero Count.
            CardItem exp = GameApp.Instance.Profile.Items.FindCardByCategory(CardItemType.CardCategory.Exp);
            CardItem money = GameApp.Instance.Profile.Items.FindCardByCategory(CardItemType.CardCategory.Money);

            // For example, an Exp card with Count 3 gives true, while a missing card or Count 0
            // gives false. The ternary just yields the same boolean as the condition.
            exp2V = ((exp != null && exp.Count > 0) ? true : false);
            money2V = ((money != null && money.Count > 0) ? true : false);

            // In the scene named "N_01" the props menu is not opened. This branch only shows the
            // menu; it never hides it.
            if (Application.loadedLevelName != "N_01")
                ShowPropsMenu(true);
            // The stay-station state decides what the InOutStay button shows and whether fast move
            // is offered.
            if (Level.Instance.Player.StayStation != null)
            {
                // In this branch the values are written through Level.Instance.GetFpsMenu(), not
                // through this object. If that call returns null, InOutStay and ShowFastMove keep
                // their old values.
                if (Level.Instance.GetFpsMenu() != null)
                {
                    Level.Instance.GetFpsMenu().InOutStay = "getout_B";
                    // Scans every active StayStation in the scene on each show. Two or more
                    // stations give ShowFastMove true; a single station gives false.
                    StayStation[] S_List = UnityEngine.Object.FindObjectsOfType<StayStation>();
                    Level.Instance.GetFpsMenu().ShowFastMove = (S_List.Length > 1 ? true : false);
                }
            }
            else
            {
                // With no station, these two values are written to this instance directly.
                InOutStay = "getout";
                ShowFastMove = false;
            }
            // Reads the profile again instead of reusing the card lookups above.
            ShowMissionButton = (GameApp.Instance.Profile.gameMode == PlayerProfile.GameMode.Normal
              && null != GameApp.Instance.Profile.CurrentLevelConfig);
        }
        else
        {
            // Hiding mirrors showing for the wave and FPS panels only. The props panel opened
            // above is not closed here.
            if (Level.Instance.m_mode == CALVEFEN.LevelMode.Round)
            {
                GameUIAPI.ShowWindow("Panel-wave", null, false, false);
            }

            GameUIAPI.ShowWindow("Panel-FPS", null, false, false);
        }

    }

    /// <summary>
    /// Both branches make the same GameUIAPI call; only the last argument differs, carrying the
    /// visibility.
    /// </summary>
    public void ShowPropsMenu(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-PropItems", null, false, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-PropItems", null, false, false);
        }
    }

    /// <summary>
    /// Same pattern as ShowPropsMenu, for the turret items panel.
    /// </summary>
    public void ShowTurretsMenu(bool bShow)
    {
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-TurretItems", null, false, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-TurretItems", null, false, false);
        }
    }

    /// <summary>
    /// ViewModelEx can be null, for example before the level's view model exists; the mission menu
    /// is only opened when it is there.
    /// </summary>
    public void OnBtnMission()
    {        
        ViewModelInGame viewModel = Level.Instance.ViewModelEx;
        if (viewModel != null)
        {
            viewModel.Context.missionMenu.OnShow(true);
        }
    }

    public void OnBtnChangeWeapon()
    {
        // When the guide helper exists and forbids changing weapon, the tap is dropped. Without a
        // guide helper, changing is allowed.
        if (NewGuideHelper.Instance != null && !NewGuideHelper.Instance.CanChangeWeapon)
        {
            return;
        }

        // FpsLayerEx is null while there is no Level instance or no player, and then the tap is
        // ignored.
        if (FpsLayerEx != null)
        {
            // can not change weapon while already changing weapon
            if (FpsLayerEx.InChangingWeapon)
                return;

            // The switch itself goes through the FPSChangeWeapon singleton, not through the
            // FpsLayer.
            if (null != FPSChangeWeapon.Instance)
            {
                FPSChangeWeapon.Instance.ChangeWeapon();
            }
        }
    }

    /// <summary>
    /// bButtonDown is true on press and false on release. Both guide gates must allow firing, or
    /// the press and the release are both dropped.
    /// </summary>
    public void OnBtnFire(bool bButtonDown)
    {
        if (NewGuideHelper.Instance != null && !NewGuideHelper.Instance.CanFire)
        {
            return;
        }

        // GuideComm.Instance is read without a null check, unlike NewGuideHelper.Instance above.
        if (!GuideComm.Instance.CanFire)
        {
            return;
        }

        if (FpsLayerEx != null)
        {
            if (bButtonDown)
            {
                // Only the press reports FinishFireClick to the guide; the release just records
                // eFireUp.
                FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireDown;

                if (NewGuideHelper.Instance != null)
                {
                    NewGuideHelper.Instance.FinishFireClick();
                }
            }
            else
                FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eFireUp;
        }
    }

    /// <summary>
    /// Gated by the guide's CanChangeBullet flag, then passed on as the eReload button.
    /// </summary>
    public void OnBtnReload()
    {
        if (NewGuideHelper.Instance != null && !NewGuideHelper.Instance.CanChangeBullet)
        {
            return;
        }

        if (FpsLayerEx != null)
        {
            // The guide step is only reported after the reload press has been recorded, and only
            // when a layer exists.
            FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eReload;

            if (NewGuideHelper.Instance != null)
            {
                NewGuideHelper.Instance.FinishGunReload();
            }
        }
    }

    /// <summary>
    /// The View, Pause and TacticsView handlers do not check any guide gate; they only need an
    /// FpsLayer.
    /// </summary>
    public void OnBtnView()
    {
        if (FpsLayerEx != null)
            FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eView;
    }

    public void OnBtnPause()
    {
        if (FpsLayerEx != null)
            FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.ePause;
    }

    /// <summary>
    /// A turn-back press is ignored while the player is already turning back, so a second tap
    /// during the turn has no effect.
    /// </summary>
    public void OnBtnTurnBack()
    {
        if (FpsLayerEx != null && !Level.Instance.Player.IsTurnBacking)
            FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eTurnBack;
    }

    /// <summary>
    /// Fast move calls the layer's method directly instead of going through CurPressedButton.
    /// </summary>
    public void OnFastMove()
    {
        if (FpsLayerEx != null)
        {
            FpsLayerEx.OnFastMoveStation();
        }
    }

    public void OnBtnTacticsView()
    {
        if (FpsLayerEx != null)
            FpsLayerEx.CurPressedButton = PlayerController.FpsLayer.FpsPressedButton.eTacticsView;
    }

    /// <summary>
    /// OnBtnStayStation and OnBtnDownStation both call the same OnStayStation method on the layer.
    /// </summary>
    public void OnBtnStayStation()
    {
        if (FpsLayerEx != null)
        {
            FpsLayerEx.OnStayStation();
        }
    }

    public void OnBtnDownStation()
    {
        if (FpsLayerEx != null)
        {
            FpsLayerEx.OnStayStation();
        }
    }

    /// <summary>
    /// Unlike the FPS handlers, this one does not test the layer for null before calling it.
    /// </summary>
    public void OnPropItemClick()
    {
        PropsLayerEx.OnPropItemClick();
    }

    /// <summary>
    /// When the profile is null, PlayerMoney and PlayerCoin keep their last values.
    /// </summary>
    public void Update()
    {
        PlayerProfile _Profile = GameApp.Instance.Profile;

        if(_Profile != null)
        {
            // Profile Money goes to PlayerMoney and profile Coins goes to PlayerCoin.
            PlayerMoney = _Profile.Money;
            PlayerCoin = _Profile.Coins;
        }
    }

    // 直接返回当前关卡中Player的FpsLayer
    public PlayerController.FpsLayer FpsLayerEx
    {
        get
        {
            // The lookup runs only while the cache is empty and both Level.Instance and its Player
            // exist. Otherwise the cached value is returned, which may still be null.
            if (mFpsLayer == null && null != Level.Instance && null != Level.Instance.Player)
            {
                mFpsLayer = Level.Instance.Player.FPSLayer;
                return mFpsLayer;
            }
            else
            {
                return mFpsLayer;
            }
        }
    }

    public PlayerController.PropsLayer PropsLayerEx
    {
        get
        {
            // Only the cache is checked here. Level.Instance and Player are used without the null
            // checks that FpsLayerEx makes.
            if (mPropsLayer == null)
            {
                mPropsLayer = Level.Instance.Player.PropsLayerEx;
                return mPropsLayer;
            }
            else
            {
                return mPropsLayer;
            }
        }
    }

    /// <summary>
    /// This flag and the other status flags and percents below are not set anywhere in this class.
    /// </summary>
    readonly Property<bool> _accelStatusVisiable = new Property<bool>();
    public Property<bool> AccelStatusVisiableProperty { get { return _accelStatusVisiable; } }
    public bool AccelStatusVisiable
    {
        get { return AccelStatusVisiableProperty.GetValue(); }
        set { AccelStatusVisiableProperty.SetValue(value); }
    }

    readonly Property<bool> _unlimitBulletStatusVisiable = new Property<bool>();
    public Property<bool> UnlimitBulletStatusVisiableProperty { get { return _unlimitBulletStatusVisiable; } }
    public bool UnlimitBulletStatusVisiable
    {
        get { return UnlimitBulletStatusVisiableProperty.GetValue(); }
        set { UnlimitBulletStatusVisiableProperty.SetValue(value); }
    }

    //玩家当前金币数量
    readonly Property<int> _playerCoin = new Property<int>();
    public Property<int> PlayerCoinProperty { get { return _playerCoin; } }
    public int PlayerCoin
    {
        get { return PlayerCoinProperty.GetValue(); }
        set { PlayerCoinProperty.SetValue(value); }
    }

    //玩家当前游戏币金额
    readonly Property<int> _playerMoney = new Property<int>();
    public Property<int> PlayerMoneyProperty { get { return _playerMoney; } }
    public int PlayerMoney
    {
        get { return PlayerMoneyProperty.GetValue(); }
        set { PlayerMoneyProperty.SetValue(value); }
    }

    readonly Property<bool> _shieldStatusVisiable = new Property<bool>();
    public Property<bool> ShieldStatusVisiableProperty { get { return _shieldStatusVisiable; } }
    public bool ShieldStatusVisiable
    {
        get { return ShieldStatusVisiableProperty.GetValue(); }
        set { ShieldStatusVisiableProperty.SetValue(value); }
    }

    readonly Property<float> _percentAccelStatus = new Property<float>();
    public Property<float> PercentAccelStatusProperty { get { return _percentAccelStatus; } }
    public float PercentAccelStatus
    {
        get { return PercentAccelStatusProperty.GetValue(); }
        set { PercentAccelStatusProperty.SetValue(value); }
    }

    /// <summary>
    /// The name is spelled "Shiled" in the field and both accessors, so bindings must use that
    /// spelling.
    /// </summary>
    readonly Property<float> _percentShiledStatus = new Property<float>();
    public Property<float> PercentShiledStatusProperty { get { return _percentShiledStatus; } }
    public float PercentShiledStatus
    {
        get { return PercentShiledStatusProperty.GetValue(); }
        set { PercentShiledStatusProperty.SetValue(value); }
    }

    readonly Property<float> _percentUnlimitBulletStatus = new Property<float>();
    public Property<float> PercentUnlimitBulletStatusProperty { get { return _percentUnlimitBulletStatus; } }
    public float PercentUnlimitBulletStatus
    {
        get { return PercentUnlimitBulletStatusProperty.GetValue(); }
        set { PercentUnlimitBulletStatusProperty.SetValue(value); }
    }
}
