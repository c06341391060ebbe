/*
 * Fills the zombie detail view from a config entry and the player's zombie data. It shows current
 * and next-level stats, and either an upgrade cost and duration or a speed-up cost and remaining
 * time. Upgrade and SpeedUp forward to PVPModeMenu.
 */
using System;
using UnityEngine;

public partial class ZombieDetail
{
    public ZombieDetail()
    {
        Reset();
    }

    public void UpdateUI()
    {
        // Both sources are needed; if either is null, the old values stay.
        if (null == info || null == config)
            return;
        
        this.Level = info.Level;
        this.HP = info.HP;
        this.Attack = info.Attack;

        // Stats for Level + 1 come from a new Zombie of the same type, so the view shows current
        // values against next values.
        CALVEFEN.PlayerProfile.PVPInfo.Zombie nextZombie = new CALVEFEN.PlayerProfile.PVPInfo.Zombie(info.IDType, info.Level + 1);
        
        this.IsMaxLevel = config.MaxLevel == info.Level;
        this.Money = info.Money;
        this.Level = info.Level;
        this.NextLevel = nextZombie.Level;
        this.Attack = info.Attack;
        this.NextAttack = nextZombie.Attack;
        this.HP = info.HP;
        this.NextHP = nextZombie.HP;
        this.NeedEnergy = info.NeedEnergy;
        this.Desp = GameApp.Instance.LocalizationEx[config.Name + ".Description"];
        this.SkillDesp = GameApp.Instance.LocalizationEx[config.Name + ".SkillDescription"];
        if (!info.UpgradeTime.HasValue)
        {
            this.Money = info.Money;
            TimeSpan ts = System.TimeSpan.FromSeconds((double)info.Time);
            // Days are folded into hours: 90061 seconds is 1 day 1:01:01 and shows as 25:01:01.
            this.Time = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);
        }
        else
        {
            TimeSpan ts = info.UpgradeTime.Value - TimeManager.Instance.GetServerNow();
            this.Time = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours + ts.Days * 24, ts.Minutes, ts.Seconds);

            // The remaining minutes are divided by CALVEFENConfig.CoolMinute and rounded up: 25 minutes
            // with a CoolMinute of 10 costs 3.
            this.Money = Mathf.CeilToInt((float)ts.TotalMinutes/ CALVEFENConfig.CoolMinute);
        }

        // Exactly one of the two buttons is visible, chosen by whether an upgrade is running.
        this.UpgradeVisible = !info.UpgradeTime.HasValue;
        this.SpeedUpVisible = info.UpgradeTime.HasValue;
    }

    public void Reset()
    {

    }

    public void Upgrade()
    {
        if (this.IsMaxLevel)
            return;

        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnUpgradeZombie();
    }

    public void SpeedUp()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.SendSpeedUpZombie();
    }
}
