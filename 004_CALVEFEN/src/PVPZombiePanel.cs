/*
 * Reset replaces ZombieList with a collection built from the configured zombie count, so
 * GameApp.Instance.PVPConfig must exist when a panel is constructed.
 */
using System;
using UnityEngine;
using EZData;
using CALVEFEN;

public partial class PVPZombiePanel
{
    public PVPZombiePanel()
    {
        Reset();
    }
    
    public void Reset()
    {
        PVPConfig config = GameApp.Instance.PVPConfig;
        _privateZombieList = new Collection<PVPZombieItem>(config.ZombiesConfig.Count, false);
    }
}
