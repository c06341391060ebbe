/*
 * Bindable state for the zombie detail view: plain config and info fields as sources, and readonly
 * Properties for stats, costs, times, texts and button visibility. Each Property has a plain
 * accessor that reads and writes through it.
 */
using UnityEngine;
using EZData;

public partial class ZombieDetail : Context
{
    /// <summary>
    /// Both config and info must be set before UpdateUI copies anything; if either one is null, it
    /// returns at once.
    /// </summary>
    public CALVEFEN.PVPConfig.ZombieConfig config;
    
    public CALVEFEN.PlayerProfile.PVPInfo.Zombie info;
    
    /// <summary>
    /// Money holds info.Money when no upgrade is running, and the rounded-up speed-up cost while
    /// one is.
    /// </summary>
    private readonly Property<int> _privateMoneyProperty = new Property<int>();
    
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    
    /// <summary>
    /// NextLevel, NextHP and NextAttack come from a Zombie built at Level + 1 in UpdateUI.
    /// </summary>
    private readonly Property<int> _privateNextLevelProperty = new Property<int>();
    
    private readonly Property<int> _privateHPProperty = new Property<int>();
    
    private readonly Property<int> _privateNextHPProperty = new Property<int>();
    
    private readonly Property<int> _privateAttackProperty = new Property<int>();
    
    private readonly Property<int> _privateNextAttackProperty = new Property<int>();
    
    /// <summary>
    /// NeedEnergy is copied from info.NeedEnergy.
    /// </summary>
    private readonly Property<int> _privateNeedEnergyProperty = new Property<int>();
    
    /// <summary>
    /// ReplacePayCoin is a float, while the other costs are ints.
    /// </summary>
    private readonly Property<float> _privateReplacePayCoinProperty = new Property<float>();
    
    /// <summary>
    /// Time is formatted text, hours:minutes:seconds with days folded into hours, showing either
    /// the upgrade duration or the time left.
    /// </summary>
    private readonly Property<string> _privateTimeProperty = new Property<string>();
    
    private readonly Property<string> _privateRemainTimeProperty = new Property<string>();
    
    private readonly Property<int> _privateSpeedUpCoinProperty = new Property<int>();
    
    private readonly Property<string> _privateTipProperty = new Property<string>();
    
    private readonly Property<bool> _privateReplacePayVisibleProperty = new Property<bool>();
    
    /// <summary>
    /// UpgradeVisible and SpeedUpVisible are created with false and set as opposites by UpdateUI.
    /// </summary>
    private readonly Property<bool> _privateUpgradeVisibleProperty = new Property<bool>(false);
    
    private readonly Property<bool> _privateSpeedUpVisibleProperty = new Property<bool>(false);
    
    /// <summary>
    /// Desp and SkillDesp are localized text looked up by config.Name plus a fixed suffix.
    /// </summary>
    private readonly Property<string> _privateDespProperty = new Property<string>();
    
    private readonly Property<string> _privateSkillDespProperty = new Property<string>();
    
    /// <summary>
    /// Created with true, so Upgrade returns early until UpdateUI sets it from config.MaxLevel.
    /// </summary>
    private readonly Property<bool> _privateIsMaxLevelProperty = new Property<bool>(true);
    
    /// <summary>
    /// Each Property getter returns its readonly field, so the object bound to a value stays the
    /// same while the detail exists.
    /// </summary>
    public Property<int> MoneyProperty
    {
        get { return _privateMoneyProperty; }
    }
    
    public int Money
    {
        get { return MoneyProperty.GetValue(); }
        set { MoneyProperty.SetValue(value); }
    }
    
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    
    /// <summary>
    /// Level shows info.Level, and NextLevel is that level plus one.
    /// </summary>
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    
    public Property<int> NextLevelProperty
    {
        get { return _privateNextLevelProperty; }
    }
    
    public int NextLevel
    {
        get { return NextLevelProperty.GetValue(); }
        set { NextLevelProperty.SetValue(value); }
    }
    
    public Property<int> HPProperty
    {
        get { return _privateHPProperty; }
    }
    
    public int HP
    {
        get { return HPProperty.GetValue(); }
        set { HPProperty.SetValue(value); }
    }
    
    public Property<int> NextHPProperty
    {
        get { return _privateNextHPProperty; }
    }
    
    public int NextHP
    {
        get { return NextHPProperty.GetValue(); }
        set { NextHPProperty.SetValue(value); }
    }
    
    public Property<int> AttackProperty
    {
        get { return _privateAttackProperty; }
    }
    
    public int Attack
    {
        get { return AttackProperty.GetValue(); }
        set { AttackProperty.SetValue(value); }
    }
    
    public Property<int> NextAttackProperty
    {
        get { return _privateNextAttackProperty; }
    }
    
    public int NextAttack
    {
        get { return NextAttackProperty.GetValue(); }
        set { NextAttackProperty.SetValue(value); }
    }
    
    public Property<int> NeedEnergyProperty
    {
        get { return _privateNeedEnergyProperty; }
    }
    
    public int NeedEnergy
    {
        get { return NeedEnergyProperty.GetValue(); }
        set { NeedEnergyProperty.SetValue(value); }
    }
    
    public Property<float> ReplacePayCoinProperty
    {
        get { return _privateReplacePayCoinProperty; }
    }
    
    public float ReplacePayCoin
    {
        get { return ReplacePayCoinProperty.GetValue(); }
        set { ReplacePayCoinProperty.SetValue(value); }
    }
    
    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }
    
    /// <summary>
    /// During an upgrade that ends 1:30:00 after the server's now, Time shows 01:30:00 and Money is
    /// 90 divided by CoolMinute, rounded up.
    /// </summary>
    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }
    
    public Property<string> RemainTimeProperty
    {
        get { return _privateRemainTimeProperty; }
    }
    
    public string RemainTime
    {
        get { return RemainTimeProperty.GetValue(); }
        set { RemainTimeProperty.SetValue(value); }
    }
    
    public Property<int> SpeedUpCoinProperty
    {
        get { return _privateSpeedUpCoinProperty; }
    }
    
    public int SpeedUpCoin
    {
        get { return SpeedUpCoinProperty.GetValue(); }
        set { SpeedUpCoinProperty.SetValue(value); }
    }
    
    public Property<string> TipProperty
    {
        get { return _privateTipProperty; }
    }
    
    public string Tip
    {
        get { return TipProperty.GetValue(); }
        set { TipProperty.SetValue(value); }
    }
    
    public Property<bool> ReplacePayVisibleProperty
    {
        get { return _privateReplacePayVisibleProperty; }
    }
    
    public bool ReplacePayVisible
    {
        get { return ReplacePayVisibleProperty.GetValue(); }
        set { ReplacePayVisibleProperty.SetValue(value); }
    }
    
    public Property<bool> UpgradeVisibleProperty
    {
        get { return _privateUpgradeVisibleProperty; }
    }
    
    /// <summary>
    /// When info.UpgradeTime has a value, SpeedUpVisible is true and UpgradeVisible false; without
    /// one, it is the reverse.
    /// </summary>
    public bool UpgradeVisible
    {
        get { return UpgradeVisibleProperty.GetValue(); }
        set { UpgradeVisibleProperty.SetValue(value); }
    }
    
    public Property<bool> SpeedUpVisibleProperty
    {
        get { return _privateSpeedUpVisibleProperty; }
    }
    
    public bool SpeedUpVisible
    {
        get { return SpeedUpVisibleProperty.GetValue(); }
        set { SpeedUpVisibleProperty.SetValue(value); }
    }
    
    public Property<string> DespProperty
    {
        get { return _privateDespProperty; }
    }
    
    /// <summary>
    /// For a config.Name of "X", the keys read are "X.Description" and "X.SkillDescription".
    /// </summary>
    public string Desp
    {
        get { return DespProperty.GetValue(); }
        set { DespProperty.SetValue(value); }
    }
    
    public Property<string> SkillDespProperty
    {
        get { return _privateSkillDespProperty; }
    }
    
    public string SkillDesp
    {
        get { return SkillDespProperty.GetValue(); }
        set { SkillDespProperty.SetValue(value); }
    }
    
    public Property<bool> IsMaxLevelProperty
    {
        get { return _privateIsMaxLevelProperty; }
    }
    
    /// <summary>
    /// True only when info.Level equals config.MaxLevel exactly; a level above the maximum gives
    /// false.
    /// </summary>
    public bool IsMaxLevel
    {
        get { return IsMaxLevelProperty.GetValue(); }
        set { IsMaxLevelProperty.SetValue(value); }
    }
}
