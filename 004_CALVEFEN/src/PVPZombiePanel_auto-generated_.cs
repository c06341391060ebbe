/*
 * Bindable state for the zombie screen: the zombie list, two slot lists, a shared zombie detail,
 * power text and rate, an area name and a config point name.
 */
using UnityEngine;
using EZData;

public partial class PVPZombiePanel : Context
{
    /// <summary>
    /// Not readonly; Reset assigns a new collection, so code holding an older ZombieList reference
    /// keeps the replaced one.
    /// </summary>
    private Collection<PVPZombieItem> _privateZombieList;
    
    /// <summary>
    /// Power is stored as text while PowerRate is a float, so each is set separately.
    /// </summary>
    private readonly Property<string> _privatePowerProperty = new Property<string>();
    
    private readonly Property<string> _privateAreaNameProperty = new Property<string>();
    
    private readonly Property<float> _privatePowerRateProperty = new Property<float>();
    
    /// <summary>
    /// One ZombieDetail is created with the panel and stays until ZombieDetail is set to another
    /// object.
    /// </summary>
    private readonly Property<ZombieDetail> _privateZombieDetailProperty = new Property<ZombieDetail>(new ZombieDetail());
    
    /// <summary>
    /// SelectedList is built with no arguments, while SelectList is built with
    /// PVPModeMenu.ZOMBIE_MAX_NUM.
    /// </summary>
    private readonly Collection<PVPZombieInfo> _privateSelectedList = new Collection<PVPZombieInfo>();
    
    private readonly Collection<PVPZombieInfo> _privateSelectList = new Collection<PVPZombieInfo>(PVPModeMenu.ZOMBIE_MAX_NUM, false);
    
    private readonly Property<string> _privateConfigPointNameProperty = new Property<string>();
    
    public Property<string> PowerProperty
    {
        get { return _privatePowerProperty; }
    }
    
    public string Power
    {
        get { return PowerProperty.GetValue(); }
        set { PowerProperty.SetValue(value); }
    }
    
    public Property<string> AreaNameProperty
    {
        get { return _privateAreaNameProperty; }
    }
    
    public string AreaName
    {
        get { return AreaNameProperty.GetValue(); }
        set { AreaNameProperty.SetValue(value); }
    }
    
    public Property<float> PowerRateProperty
    {
        get { return _privatePowerRateProperty; }
    }
    
    public float PowerRate
    {
        get { return PowerRateProperty.GetValue(); }
        set { PowerRateProperty.SetValue(value); }
    }
    
    public Collection<PVPZombieItem> ZombieList
    {
        get { return _privateZombieList; }
    }
    
    public Property<ZombieDetail> ZombieDetailProperty
    {
        get { return _privateZombieDetailProperty; }
    }
    
    public ZombieDetail ZombieDetail
    {
        get { return ZombieDetailProperty.GetValue(); }
        set { ZombieDetailProperty.SetValue(value); }
    }
    
    public Collection<PVPZombieInfo> SelectedList
    {
        get { return _privateSelectedList; }
    }
    
    /// <summary>
    /// Both list getters return the same readonly objects for the panel's lifetime.
    /// </summary>
    public Collection<PVPZombieInfo> SelectList
    {
        get { return _privateSelectList; }
    }
    
    public Property<string> ConfigPointNameProperty
    {
        get { return _privateConfigPointNameProperty; }
    }
    
    /// <summary>
    /// ConfigPointName mirrors the tower panel's property of the same name.
    /// </summary>
    public string ConfigPointName
    {
        get { return ConfigPointNameProperty.GetValue(); }
        set { ConfigPointNameProperty.SetValue(value); }
    }
}
