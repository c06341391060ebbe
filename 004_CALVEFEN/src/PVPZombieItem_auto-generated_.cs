/*
 * Bindable state for a zombie list entry: the source config and profile data as plain fields, plus
 * lock, checked, name, icon, level and needed base level as readonly Properties with plain
 * accessors.
 */
using UnityEngine;
using EZData;

public partial class PVPZombieItem : Context
{
    /// <summary>
    /// Supplies name, icon and needed base level in UpdateUI; when it is null those are skipped,
    /// and Reset sets it null.
    /// </summary>
    public CALVEFEN.PVPConfig.ZombieConfig config;
    
    /// <summary>
    /// Supplies only Level in UpdateUI; when it is null, the current Level is kept.
    /// </summary>
    public CALVEFEN.PlayerProfile.PVPInfo.Zombie info;
    
    /// <summary>
    /// Lock and Checked are created with true, but the constructor's Reset sets both false before
    /// use.
    /// </summary>
    private readonly Property<bool> _privateLockProperty = new Property<bool>(true);
    
    private readonly Property<bool> _privateCheckedProperty = new Property<bool>(true);
    
    private readonly Property<string> _privateNameProperty = new Property<string>();
    
    private readonly Property<string> _privateIconProperty = new Property<string>();
    
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    
    /// <summary>
    /// NeedBaseLevel mirrors config.NeedBaseLevel and is the threshold that Lock is computed
    /// against.
    /// </summary>
    private readonly Property<int> _privateNeedBaseLevelProperty = new Property<int>();
    
    public Property<bool> LockProperty
    {
        get { return _privateLockProperty; }
    }
    
    public bool Lock
    {
        get { return LockProperty.GetValue(); }
        set { LockProperty.SetValue(value); }
    }
    
    public Property<bool> CheckedProperty
    {
        get { return _privateCheckedProperty; }
    }
    
    public bool Checked
    {
        get { return CheckedProperty.GetValue(); }
        set { CheckedProperty.SetValue(value); }
    }
    
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }
    
    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }
    
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    
    public Property<int> NeedBaseLevelProperty
    {
        get { return _privateNeedBaseLevelProperty; }
    }
    
    public int NeedBaseLevel
    {
        get { return NeedBaseLevelProperty.GetValue(); }
        set { NeedBaseLevelProperty.SetValue(value); }
    }
}
