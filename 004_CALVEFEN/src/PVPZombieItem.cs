/*
 * One entry of the zombie list, built from a config entry and the player's zombie data. UpdateUI
 * copies whichever of the two is set into the bound fields, and Detail opens this entry in the
 * menu.
 */
using UnityEngine;

public partial class PVPZombieItem
{
    public PVPZombieItem()
    {
        Reset();
    }

    public void Reset()
    {
        config = null;
        info = null;
        this.Name = string.Empty;
        this.Icon = string.Empty;
        this.Level = 0;
        this.NeedBaseLevel = 0;
        this.Checked = false;
        this.Lock = false;
    }

    public void UpdateUI()
    {
        if (null != config)
        {
            this.Name = config.LocName;
            this.Icon = config.Icon;
            this.NeedBaseLevel = config.NeedBaseLevel;
            // Locked while the profile's base level is below the need: base 3 against a need of 5
            // locks, while 5 against 5 unlocks.
            this.Lock = GameApp.Instance.Profile.pvpInfo.BaseLevel < config.NeedBaseLevel;
        }

        if (null != info)
        {
            this.Level = info.Level;
        }
    }

    public void Detail()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.LoadZombieDetail(this);
    }
}
