/*
 * One zombie slot in the PVP menu that forwards clicks to PVPModeMenu. Select sends ID, Cannel
 * sends Index and OnClick chooses between them by IsSelected, so both fields must be set for a
 * click to reach the right handler.
 */
using System;
using UnityEngine;
using CALVEFEN;
using Aperture;

public partial class PVPZombieInfo
{
    public void Reset()
    {
        this.Name = string.Empty;
        this.Icon = string.Empty;
        this.Level = 0;
        this.Num = 0;
        this.IsSelected = false;
    }

    /// <summary>
    /// SpeedUp passes nothing about this slot to the menu.
    /// </summary>
    public void SpeedUp()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendSpeedUpZombie();
    }

    public void Select()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnSelectZombie(ID);
    }

    public void Cannel()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCannelZombie(Index);
    }

    public void OnClick()
    {
        if (IsSelected)
            Cannel();
        else
            Select();
    }
}
