/*
 * Reset swaps in a new TowerList built from the configured tower count, so
 * GameApp.Instance.PVPConfig must exist when a panel is constructed.
 */
using System;
using UnityEngine;
using EZData;
using CALVEFEN;

public partial class PVPTowerPanel
{
    public PVPTowerPanel()
    {
        Reset();
    }

    public void Reset()
    {
        PVPConfig config = GameApp.Instance.PVPConfig;
        _privateTowerList = new Collection<PVPTowerItem>(config.TowersConfig.Count, false);
    }
}
