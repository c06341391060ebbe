/*
 * One tower choice in the PVP menu. OnClick calls the menu's select or Cannel handler depending on
 * IsSelected, passing ID; nothing here changes IsSelected itself.
 */
using UnityEngine;
using CALVEFEN;
using Aperture;

public partial class PVPTowerInfo
{
    /// <summary>
    /// Reset leaves ID and Lock as they are.
    /// </summary>
    public void Reset()
    {
        this.Name = string.Empty;
        this.Icon = string.Empty;
        this.Level = 0;
        this.Num = 0;
        this.IsSelected = false;
    }

    public void Select()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnSelectTower(ID);
    }

    public void Cannel()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnCannelTower(ID);
    }

    public void OnClick()
    {
        if (IsSelected)
            Cannel();
        else
            Select();
    }
}
