/*
 * Bindable state for the tower screen: the full tower list, two lists of tower rows, a shared
 * tower detail and a configuration point name.
 */
using UnityEngine;
using EZData;

public partial class PVPTowerPanel : Context
{
    /// <summary>
    /// Not readonly and not initialized here; the constructor's Reset assigns it, and any earlier
    /// reference to TowerList keeps pointing at the replaced collection.
    /// </summary>
    private Collection<PVPTowerItem> _privateTowerList;
    
    private readonly Collection<PVPTowerInfo> _privateSelectedList = new Collection<PVPTowerInfo>();
    
    /// <summary>
    /// One TowerDetail is created with the panel and held in a property, so the setter swaps the
    /// whole detail object.
    /// </summary>
    private readonly Property<TowerDetail> _privateTowerDetailProperty = new Property<TowerDetail>(new TowerDetail());
    
    /// <summary>
    /// SelectList is built with PVPModeMenu.TOWER_MAX_NUM, while SelectedList is built with no
    /// arguments.
    /// </summary>
    private readonly Collection<PVPTowerInfo> _privateSelectList = new Collection<PVPTowerInfo>(PVPModeMenu.TOWER_MAX_NUM, false);
    
    private readonly Property<string> _privateConfigPointNameProperty = new Property<string>();
    
    public Collection<PVPTowerItem> TowerList
    {
        get { return _privateTowerList; }
    }
    
    public Collection<PVPTowerInfo> SelectedList
    {
        get { return _privateSelectedList; }
    }
    
    public Property<TowerDetail> TowerDetailProperty
    {
        get { return _privateTowerDetailProperty; }
    }
    
    public TowerDetail TowerDetail
    {
        get { return TowerDetailProperty.GetValue(); }
        set { TowerDetailProperty.SetValue(value); }
    }
    
    public Collection<PVPTowerInfo> SelectList
    {
        get { return _privateSelectList; }
    }
    
    public Property<string> ConfigPointNameProperty
    {
        get { return _privateConfigPointNameProperty; }
    }
    
    public string ConfigPointName
    {
        get { return ConfigPointNameProperty.GetValue(); }
        set { ConfigPointNameProperty.SetValue(value); }
    }
}
