/*
 * Holds one tower entry for a PVP list: the tower's config, the player's tower record, and the
 * name, icon, level, required base level, lock and checked flags shown for it. UpdateUI copies
 * display values from config and info, and Detail hands this entry to the PVPModeMenu so it can
 * show the tower's details.
 */
using UnityEngine;
using EZData;

public class PVPTowerItem : Context
{
    /// <summary>
    /// Callers assign config and info before UpdateUI. Either may be null, and its part of the
    /// update is then skipped.
    /// </summary>
    public CALVEFEN.PVPConfig.TowerConfig config;
    public CALVEFEN.PlayerProfile.PVPInfo.Tower info;
    //UI properties:
    public bool Lock { get { return LockProperty.GetValue(); } set { LockProperty.SetValue(value); } }
    public bool Checked { get { return CheckedProperty.GetValue(); } set { CheckedProperty.SetValue(value); } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }
    public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }
    public int Level { get { return LevelProperty.GetValue(); } set { LevelProperty.SetValue(value); } }
    public int NeedBaseLevel { get { return NeedBaseLevelProperty.GetValue(); } set { NeedBaseLevelProperty.SetValue(value); } }

    /// <summary>
    /// Created as true, but the constructor's Reset sets Lock and Checked to false, so new items
    /// start unlocked and unchecked.
    /// </summary>
    private readonly Property<bool> _privateLockProperty = new Property<bool>(true);
    public Property<bool> LockProperty
    {
        get { return _privateLockProperty; }
    }

    private readonly Property<bool> _privateCheckedProperty = new Property<bool>(true);
    public Property<bool> CheckedProperty
    {
        get { return _privateCheckedProperty; }
    }

    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    private readonly Property<int> _privateLevelProperty = new Property<int>();
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }

    private readonly Property<int> _privateNeedBaseLevelProperty = new Property<int>();
    public Property<int> NeedBaseLevelProperty
    {
        get { return _privateNeedBaseLevelProperty; }
    }

    public PVPTowerItem()
    {
        Reset();
    }

    public void Reset()
    {
        config = null;
        info = null;

        Name = string.Empty;
        Icon = string.Empty;
        Level = 0;
        NeedBaseLevel = 0;
        Checked = false;
        Lock = false;
    }

    public void UpdateUI()
    {
        // With a null config, Name, Icon, NeedBaseLevel and Lock keep their previous values.
        if (config != null)
        {
            Name = config.LocName;
            Icon = config.Icon;
            NeedBaseLevel = config.NeedBaseLevel;
            // Locked while the player's PVP base level is below the requirement. For example, base
            // level 3 with NeedBaseLevel 5 is locked, while 5 or higher is not.
            Lock = GameApp.Instance.Profile.pvpInfo.BaseLevel < config.NeedBaseLevel;
        }

        if (info != null)
        {
            Level = info.Level;
        }
    }

    public void Detail()
    {
        // Requires a PVPModeMenu reachable through ViewModel.Instance; otherwise the as cast gives
        // null and the next call would throw.
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.LoadTowerDetail(this);
    }
}
