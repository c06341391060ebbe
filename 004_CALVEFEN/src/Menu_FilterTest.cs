/*
 * Defines data contexts for player-versus-player screens: PVPPointInfo holds one slot's icon,
 * visibility, rate and blank flag, and its two button handlers pass the slot's area index and
 * position to the PVPModeMenu. PVPEndUpgradeNotification holds a name, icon and level range, plus
 * a collection of PVPEndUpgradeNotificationProperty rows, each with a name and from/to values.
 * PVPBaseEndUpgradeNotification holds level, energy, challenge and star counts, and flag-plus-name
 * pairs for a new tower, zombie and point. Each value lives in a readonly Property<T>, exposed
 * both as the property object and as a plain accessor that reads and writes through GetValue and
 * SetValue. Every constructor calls Reset, so new instances start with the defaults Reset assigns.
 */
using System;
using EZData;
using UnityEngine;

public class PVPPointInfo : Context
{
    /// <summary>
    /// areaIndex and Pos start at -1, and Reset never changes them. Both button handlers pass them
    /// to the menu as they stand, so a slot whose caller never assigned them sends -1, -1.
    /// </summary>
    public int areaIndex = -1;
    public int Pos = -1;
    public PVPPointInfo()
    {
        // Reset runs after the field initialisers, so Icon is an empty string and Rate is 0 from
        // the start, not only after a later Reset.
        Reset();
    }
    
    #region Icon

    private readonly Property<string> _privateIconProperty = new Property<string>();

    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    #endregion

    #region Visible

    private readonly Property<bool> _privateVisibleProperty = new Property<bool>(false);

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    #endregion

    #region Rate

    private readonly Property<float> _privateRateProperty = new Property<float>();

    public Property<float> RateProperty
    {
        get { return _privateRateProperty; }
    }

    public float Rate
    {
        get { return RateProperty.GetValue(); }
        set { RateProperty.SetValue(value); }
    }

    #endregion

    #region Blank

    /// <summary>
    /// Blank starts false here, but Reset does not touch it. A value set on an earlier use survives
    /// Reset and must be cleared by the caller if needed.
    /// </summary>
    private readonly Property<bool> _privateBlankProperty = new Property<bool>(false);

    public Property<bool> BlankProperty
    {
        get { return _privateBlankProperty; }
    }

    public bool Blank
    {
        get { return BlankProperty.GetValue(); }
        set { BlankProperty.SetValue(value); }
    }

    #endregion
    
    /// <summary>
    /// Clears only Visible, Icon and Rate. Blank, areaIndex and Pos keep whatever they held, so a
    /// reused slot keeps its identity while its display is wiped.
    /// </summary>
    public void Reset()
    {
        Visible = false;
        Icon = string.Empty;
        Rate = 0f;
    }
    
    /// <summary>
    /// Asks the shared ViewModel instance for the menu registered under the PVPModeMenu type and
    /// hands it this slot's area index and position. The selection itself is handled by the menu,
    /// not by this context.
    /// </summary>
    public void OnBtnSelectTower()
    {
        var _menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        _menu.OnBtnLoadSelectTower(areaIndex, Pos);
    }
    
    /// <summary>
    /// Same lookup as the tower handler, but calls the zombie loader with the same area index and
    /// position.
    /// </summary>
    public void OnBtnSelectZombie()
    {
        var _menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        _menu.OnBtnLoadSelectZombie(areaIndex, Pos);
    }
}


public class PVPEndUpgradeNotification : Context
{
    #region Name

    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    #endregion

    #region Icon

    private readonly Property<string> _privateIconProperty = new Property<string>();

    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    #endregion

    #region LevelFrom

    /// <summary>
    /// LevelFrom and LevelTo are floats, while Level on PVPBaseEndUpgradeNotification is an int.
    /// For example, setting LevelFrom to 3 and LevelTo to 4 stores 3f and 4f.
    /// </summary>
    private readonly Property<float> _privateLevelFromProperty = new Property<float>();

    public Property<float> LevelFromProperty
    {
        get { return _privateLevelFromProperty; }
    }

    public float LevelFrom
    {
        get { return LevelFromProperty.GetValue(); }
        set { LevelFromProperty.SetValue(value); }
    }

    #endregion

    #region LevelTo

    private readonly Property<float> _privateLevelToProperty = new Property<float>();

    public Property<float> LevelToProperty
    {
        get { return _privateLevelToProperty; }
    }

    public float LevelTo
    {
        get { return LevelToProperty.GetValue(); }
        set { LevelToProperty.SetValue(value); }
    }

    #endregion

    #region PropertyCount

    /// <summary>
    /// PropertyCount is separate from PropertyList and is never computed from it. Reset leaves it
    /// unchanged, so callers keep the two in step themselves.
    /// </summary>
    private readonly Property<int> _privatePropertyCountProperty = new Property<int>();

    public Property<int> PropertyCountProperty
    {
        get { return _privatePropertyCountProperty; }
    }

    public int PropertyCount
    {
        get { return PropertyCountProperty.GetValue(); }
        set { PropertyCountProperty.SetValue(value); }
    }

    #endregion

    #region ListProperty

    /// <summary>
    /// The collection instance is fixed for the object's lifetime because the field is readonly,
    /// and only its contents change. Reset does not clear it, so rows from an earlier notification
    /// remain until the caller removes them.
    /// </summary>
    private readonly Collection<PVPEndUpgradeNotificationProperty> _privatePropertyList = new Collection<PVPEndUpgradeNotificationProperty>();

    public Collection<PVPEndUpgradeNotificationProperty> PropertyList
    {
        get { return _privatePropertyList; }
    }

    #endregion

    public PVPEndUpgradeNotification()
    {
        Reset();
    }
    
    /// <summary>
    /// Resets the name, icon and level range only. PropertyCount and PropertyList keep their
    /// earlier values.
    /// </summary>
    public void Reset()
    {
        Name = String.Empty;
        Icon = string.Empty;
        LevelFrom = 0;
        LevelTo = 0;
    }
}


public class PVPEndUpgradeNotificationProperty : Context
{
   #region Name

    private readonly Property<string> _privateNameProperty = new Property<string>();

    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    #endregion

    #region From

    /// <summary>
    /// From and To hold one row's before and after values as floats. Reset sets both to 0, so a
    /// fresh row shows 0 to 0 until assigned.
    /// </summary>
    private readonly Property<float> _privateFromProperty = new Property<float>();

    public Property<float> FromProperty
    {
        get { return _privateFromProperty; }
    }

    public float From
    {
        get { return FromProperty.GetValue(); }
        set { FromProperty.SetValue(value); }
    }

    #endregion

    #region To

    private readonly Property<float> _privateToProperty = new Property<float>();

    public Property<float> ToProperty
    {
        get { return _privateToProperty; }
    }

    public float To
    {
        get { return ToProperty.GetValue(); }
        set { ToProperty.SetValue(value); }
    }

    #endregion

    public PVPEndUpgradeNotificationProperty()
    {
        Reset();
    }
    /// <summary>
    /// Clears the name and both values of this single row. It does not affect the parent
    /// notification that holds the row in its collection.
    /// </summary>
    public void Reset()
    {
        Name = String.Empty;
        From = 0;
        To = 0;
    }
}


public class PVPBaseEndUpgradeNotification : Context
{
    #region Level

    private readonly Property<int> _privateLevelProperty = new Property<int>();

    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    #endregion

    #region MaxEnergy

    private readonly Property<int> _privateMaxEnergyProperty = new Property<int>();

    public Property<int> MaxEnergyProperty
    {
        get { return _privateMaxEnergyProperty; }
    }

    public int MaxEnergy
    {
        get { return MaxEnergyProperty.GetValue(); }
        set { MaxEnergyProperty.SetValue(value); }
    }

    #endregion

    #region MaxChallenge

    private readonly Property<int> _privateMaxChallengeProperty = new Property<int>();

    public Property<int> MaxChallengeProperty
    {
        get { return _privateMaxChallengeProperty; }
    }

    public int MaxChallenge
    {
        get { return MaxChallengeProperty.GetValue(); }
        set { MaxChallengeProperty.SetValue(value); }
    }

    #endregion

    #region GainStar

    private readonly Property<int> _privateGainStarProperty = new Property<int>();

    public Property<int> GainStarProperty
    {
        get { return _privateGainStarProperty; }
    }

    public int GainStar
    {
        get { return GainStarProperty.GetValue(); }
        set { GainStarProperty.SetValue(value); }
    }

    #endregion

    #region HasNewTower

    /// <summary>
    /// Each HasNew flag pairs with a name string further down: HasNewTower with Tower, HasNewZombie
    /// with Zombie, and HasNewPoint with Point. The flags start false through their default
    /// construction.
    /// </summary>
    private readonly Property<bool> _privateHasNewTowerProperty = new Property<bool>();

    public Property<bool> HasNewTowerProperty
    {
        get { return _privateHasNewTowerProperty; }
    }

    public bool HasNewTower
    {
        get { return HasNewTowerProperty.GetValue(); }
        set { HasNewTowerProperty.SetValue(value); }
    }

    #endregion

    #region Tower

    private readonly Property<string> _privateTowerProperty = new Property<string>();

    public Property<string> TowerProperty
    {
        get { return _privateTowerProperty; }
    }

    public string Tower
    {
        get { return TowerProperty.GetValue(); }
        set { TowerProperty.SetValue(value); }
    }

    #endregion

    #region HasNewZombie

    private readonly Property<bool> _privateHasNewZombieProperty = new Property<bool>();

    public Property<bool> HasNewZombieProperty
    {
        get { return _privateHasNewZombieProperty; }
    }

    public bool HasNewZombie
    {
        get { return HasNewZombieProperty.GetValue(); }
        set { HasNewZombieProperty.SetValue(value); }
    }

    #endregion

    #region Zombie

    private readonly Property<string> _privateZombieProperty = new Property<string>();

    public Property<string> ZombieProperty
    {
        get { return _privateZombieProperty; }
    }

    public string Zombie
    {
        get { return ZombieProperty.GetValue(); }
        set { ZombieProperty.SetValue(value); }
    }

    #endregion

    #region HasNewPoint

    private readonly Property<bool> _privateHasNewPointProperty = new Property<bool>();

    public Property<bool> HasNewPointProperty
    {
        get { return _privateHasNewPointProperty; }
    }

    public bool HasNewPoint
    {
        get { return HasNewPointProperty.GetValue(); }
        set { HasNewPointProperty.SetValue(value); }
    }

    #endregion

    #region CapturePoint

    /// <summary>
    /// The field is named _privatePointProperty under the CapturePoint region, and it is exposed as
    /// Point and PointProperty.
    /// </summary>
    private readonly Property<string> _privatePointProperty = new Property<string>();

    public Property<string> PointProperty
    {
        get { return _privatePointProperty; }
    }

    public string Point
    {
        get { return PointProperty.GetValue(); }
        set { PointProperty.SetValue(value); }
    }

    #endregion    
    
    public PVPBaseEndUpgradeNotification()
    {
        Reset();
    }
    
    /// <summary>
    /// Zeroes Level, MaxEnergy, MaxChallenge and GainStar and empties the three name strings. It
    /// leaves HasNewTower, HasNewZombie and HasNewPoint as they were, so a reused notification can
    /// show a stale flag with an empty name unless the caller resets the flags too.
    /// </summary>
    public void Reset()
    {
        Level = 0;
        MaxEnergy = 0;
        MaxChallenge = 0;
        GainStar = 0;
        Tower = string.Empty;
        Zombie = string.Empty;
        Point = string.Empty;
    }
    
}
