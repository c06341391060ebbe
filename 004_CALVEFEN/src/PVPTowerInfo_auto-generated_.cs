/*
 * Bindable state for one tower choice: lock, name, icon, level, count and a selection flag, each a
 * readonly Property behind a plain accessor, plus a plain ID field.
 */
using UnityEngine;
using EZData;

public partial class PVPTowerInfo : Context
{
    /// <summary>
    /// Plain field passed to the menu by both Select and Cannel; Reset leaves it alone, so it
    /// identifies the tower whichever handler OnClick picks.
    /// </summary>
    public int ID;
    
    /// <summary>
    /// Created with true, and Reset does not touch it, so a tower stays locked until Lock is set
    /// false.
    /// </summary>
    private readonly Property<bool> _privateLockProperty = new Property<bool>(true);
    
    private readonly Property<string> _privateNameProperty = new Property<string>();
    
    private readonly Property<string> _privateIconProperty = new Property<string>();
    
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    
    private readonly Property<int> _privateNumProperty = new Property<int>();
    
    /// <summary>
    /// Created with false; OnClick reads it to choose between Cannel and Select.
    /// </summary>
    private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>(false);
    
    public Property<bool> LockProperty
    {
        get { return _privateLockProperty; }
    }
    
    public bool Lock
    {
        get { return LockProperty.GetValue(); }
        set { LockProperty.SetValue(value); }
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
    
    public Property<int> NumProperty
    {
        get { return _privateNumProperty; }
    }
    
    public int Num
    {
        get { return NumProperty.GetValue(); }
        set { NumProperty.SetValue(value); }
    }
    
    /// <summary>
    /// The same object is returned each time because the field is readonly.
    /// </summary>
    public Property<bool> IsSelectedProperty
    {
        get { return _privateIsSelectedProperty; }
    }
    
    public bool IsSelected
    {
        get { return IsSelectedProperty.GetValue(); }
        set { IsSelectedProperty.SetValue(value); }
    }
}
