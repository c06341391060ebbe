/*
 * Shows one PVP tower's current and next-level stats and its upgrade state. A caller sets config
 * and info, then calls UpdateUI. UpdateUI copies the current stats from info, builds a Tower
 * record one level up for the next-level stats, and fills Time, Money and the two button flags
 * depending on whether an upgrade is running. Upgrade and SpeedUp forward button presses to the
 * PVPModeMenu found through ViewModel.Instance, and Upgrade relies on the IsMaxLevel value from
 * the last UpdateUI.
 */
using UnityEngine;
using EZData;

public class TowerDetail : Context
{
    /// <summary>
    /// Both must be set before UpdateUI, which does nothing while either is null.
    /// </summary>
    public CALVEFEN.PVPConfig.TowerConfig config;
    public CALVEFEN.PlayerProfile.PVPInfo.Tower info;

    //UI properties:
    public int Money { get { return MoneyProperty.GetValue(); } set { MoneyProperty.SetValue(value); } }
    public int Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }
    public int NextLevel { get { return NextLevelProperty.GetValue(); } set { NextLevelProperty.SetValue(value); } }
    public int HP { get { return HPProperty.GetValue(); } set { HPProperty.SetValue(value); } }
    public int NextHP { get { return NextHPProperty.GetValue(); } set { NextHPProperty.SetValue(value); } }
    public int Attack { get { return AttackProperty.GetValue(); } set { AttackProperty.SetValue(value); } }
    public int NextAttack { get { return NextAttackProperty.GetValue(); } set { NextAttackProperty.SetValue(value); } }
    public float AttackRate { get { return AttackRateProperty.GetValue(); } set { AttackRateProperty.SetValue(value); } }
    public float NextAttackRate { get { return NextAttackRateProperty.GetValue(); } set { NextAttackRateProperty.SetValue(value); } }
    public float ReplacePayCoin { get { return ReplacePayCoinProperty.GetValue(); } set { ReplacePayCoinProperty.SetValue(value); } }
    public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }
    public string RemainTime { get { return RemainTimeProperty.GetValue(); } set { RemainTimeProperty.SetValue(value); } }
    public int SpeedUpCoin { get { return SpeedUpCoinProperty.GetValue(); } set { SpeedUpCoinProperty.SetValue(value); } }
    public string Tip { get { return TipProperty.GetValue(); } set { TipProperty.SetValue(value); } }
    public bool ReplacePayVisible { get { return ReplacePayVisibleProperty.GetValue(); } set { ReplacePayVisibleProperty.SetValue(value); } }
    public bool UpgradeVisible { get { return UpgradeVisibleProperty.GetValue(); } set { UpgradeVisibleProperty.SetValue(value); } }
    public bool SpeedUpVisible { get { return SpeedUpVisibleProperty.GetValue(); } set { SpeedUpVisibleProperty.SetValue(value); } }
    public string Desp { get { return DespProperty.GetValue(); } set { DespProperty.SetValue(value); } }
    public string SkillDesp { get { return SkillDespProperty.GetValue(); } set { SkillDespProperty.SetValue(value); } }

    public bool IsMaxLevel { get { return IsMaxLevelProperty.GetValue(); } set { IsMaxLevelProperty.SetValue(value); } }

    public TowerDetail()
    {
        Reset();
    }

    private readonly Property<int> _privateMoneyProperty = new Property<int>();
    public Property<int> MoneyProperty
    {
        get { return _privateMoneyProperty; }
    }

    private readonly Property<int> _privateLevelProperty = new Property<int>();
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    private readonly Property<int> _privateNextLevelProperty = new Property<int>();
    public Property<int> NextLevelProperty
    {
        get { return _privateNextLevelProperty; }
    }

    private readonly Property<int> _privateHPProperty = new Property<int>();
    public Property<int> HPProperty
    {
        get { return _privateHPProperty; }
    }

    private readonly Property<int> _privateNextHPProperty = new Property<int>();
    public Property<int> NextHPProperty
    {
        get { return _privateNextHPProperty; }
    }

    private readonly Property<int> _privateAttackProperty = new Property<int>();
    public Property<int> AttackProperty
    {
        get { return _privateAttackProperty; }
    }

    private readonly Property<int> _privateNextAttackProperty = new Property<int>();
    public Property<int> NextAttackProperty
    {
        get { return _privateNextAttackProperty; }
    }

    private readonly Property<float> _privateAttackRateProperty = new Property<float>();
    public Property<float> AttackRateProperty
    {
        get { return _privateAttackRateProperty; }
    }

    private readonly Property<float> _privateNextAttackRateProperty = new Property<float>();
    public Property<float> NextAttackRateProperty
    {
        get { return _privateNextAttackRateProperty; }
    }

    private readonly Property<float> _privateReplacePayCoinProperty = new Property<float>();
    public Property<float> ReplacePayCoinProperty
    {
        get { return _privateReplacePayCoinProperty; }
    }

    private readonly Property<string> _privateTimeProperty = new Property<string>();
    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }

    private readonly Property<string> _privateRemainTimeProperty = new Property<string>();
    public Property<string> RemainTimeProperty
    {
        get { return _privateRemainTimeProperty; }
    }

    private readonly Property<int> _privateSpeedUpCoinProperty = new Property<int>();
    public Property<int> SpeedUpCoinProperty
    {
        get { return _privateSpeedUpCoinProperty; }
    }

    private readonly Property<string> _privateTipProperty = new Property<string>();
    public Property<string> TipProperty
    {
        get { return _privateTipProperty; }
    }

    private readonly Property<bool> _privateReplacePayVisibleProperty = new Property<bool>();
    public Property<bool> ReplacePayVisibleProperty
    {
        get { return _privateReplacePayVisibleProperty; }
    }

    /// <summary>
    /// Both action buttons start hidden until UpdateUI shows exactly one of them.
    /// </summary>
    private readonly Property<bool> _privateUpgradeVisibleProperty = new Property<bool>(false);
    public Property<bool> UpgradeVisibleProperty
    {
        get { return _privateUpgradeVisibleProperty; }
    }

    private readonly Property<bool> _privateSpeedUpVisibleProperty = new Property<bool>(false);
    public Property<bool> SpeedUpVisibleProperty
    {
        get { return _privateSpeedUpVisibleProperty; }
    }

    private readonly Property<string> _privateDespProperty = new Property<string>();
    public Property<string> DespProperty
    {
        get { return _privateDespProperty; }
    }

    private readonly Property<string> _privateSkillDespProperty = new Property<string>();
    public Property<string> SkillDespProperty
    {
        get { return _privateSkillDespProperty; }
    }

    /// <summary>
    /// Starts true and Reset is empty, so Upgrade does nothing until UpdateUI has run with both
    /// config and info set.
    /// </summary>
    private readonly Property<bool> _privateIsMaxLevelProperty = new Property<bool>(true);
    public Property<bool> IsMaxLevelProperty
    {
        get { return _privateIsMaxLevelProperty; }
    }

    public void UpdateUI()
    {
        // The early return leaves every displayed value as it was after the previous call.
        if (info == null || config == null)
        {
            return;
        }

        Level = info.Level;
        HP = info.HP;
        Attack = info.Attack;

        // Next-level HP, Attack and AttackRate come from whatever this constructor produces for
        // the same IDType at Level + 1. The record is built even at max level.
        CALVEFEN.PlayerProfile.PVPInfo.Tower nextInfo = new CALVEFEN.PlayerProfile.PVPInfo.Tower(info.IDType, info.Level + 1);

        // Only an exact match with config.MaxLevel counts as max level.
        IsMaxLevel = config.MaxLevel == info.Level;
        Money = info.Money;
        Level = info.Level;
        NextLevel = nextInfo.Level;
        Attack = info.Attack;
        NextAttack = nextInfo.Attack;
        HP = info.HP;
        NextHP = nextInfo.HP;
        AttackRate = info.AttackRate;
        NextAttackRate = nextInfo.AttackRate;
        // Localization keys are the config name plus a suffix. For example, a name of Arrow gives
        // Arrow.Description and Arrow.SkillDescription.
        Desp = GameApp.Instance.LocalizationEx[config.Name + ".Description"];
        SkillDesp = GameApp.Instance.LocalizationEx[config.Name + ".SkillDescription"];
        // A null UpgradeTime is the idle case: Time shows info.Time seconds as a duration and
        // Money stays info.Money.
        if (info.UpgradeTime == null)
        {
            Money = info.Money;
            System.TimeSpan span = System.TimeSpan.FromSeconds(info.Time);
            // Days are folded into hours so durations over a day still fit three fields. For
            // example, 90061 seconds is 1 day 1:01:01 and prints as 25:01:01.
            Time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours + span.Days * 24, span.Minutes, span.Seconds);
        }
        else
        {
            // Remaining time is measured against the server clock from TimeManager, not the device
            // clock. Once that clock passes UpgradeTime, the span is negative.
            System.TimeSpan span = info.UpgradeTime.Value - TimeManager.Instance.GetServerNow();
            Time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours + span.Days * 24, span.Minutes, span.Seconds);
            // Money is replaced by one unit for each started block of CoolMinute minutes, rounded
            // up. With a CoolMinute of 10, 25 remaining minutes give 2.5, which becomes 3. The
            // float cast keeps the division fractional even if CoolMinute is an integer, and a
            // negative span gives zero or less.
            Money = Mathf.CeilToInt((float)span.TotalMinutes / CALVEFENConfig.CoolMinute);
        }
        // Exactly one of the two buttons is visible: Upgrade while no upgrade is running, SpeedUp
        // while one is.
        UpgradeVisible = info.UpgradeTime == null;
        SpeedUpVisible = info.UpgradeTime != null;
    }

    public void Reset()
    {
    }

    public void Upgrade()
    {
        // Blocks upgrade requests at max level. The flag comes from the last UpdateUI call.
        if (IsMaxLevel)
        {
            return;
        }

        // Requires a PVPModeMenu reachable through ViewModel.Instance; otherwise the as cast
        // yields null and the call would throw.
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnUpgradeTower();
    }

    /// <summary>
    /// Unlike Upgrade, this checks no state and forwards straight to the menu's SendSpeedUpTower.
    /// </summary>
    public void SpeedUp()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendSpeedUpTower();
    }
}
