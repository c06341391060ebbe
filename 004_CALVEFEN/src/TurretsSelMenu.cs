using System.Collections.Generic;
using System.Linq;
using CALVEFEN;
using UnityEngine;

public class TurretsSelMenu : MenuPage
{
    TurretsSelContext m_internalUI;
    PrepareMenu m_prepareMenu;

    MissionMenu_Level m_stageMenu;
    List<TurretItem> m_turrets = new List<TurretItem>();
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);

        m_internalUI = viewModel.Context.turretsSelMenu;
        m_prepareMenu = viewModel.GetMenu<PrepareMenu>();
        m_stageMenu = viewModel.GetMenu<MissionMenu_Level>();
        m_internalUI.Inventory.OnSelectionChange += OnSelectTurret;
        m_internalUI.TurretUIList.OnSelectionChange += OnSelectSlot;
    }

    protected override void OnShow(bool show)
    {
        base.OnShow(show);
        if (show)
        {
            GameUIAPI.ShowWindow("Panel-TurretSelect", null, true);
            GameUIAPI.ShowWindow("Panel-Background", null, true);
            GameUIAPI.ShowWindow("Panel-playerinfo", null);
            FillSlots();
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-TurretSelect", null, false);
            GameUIAPI.ShowWindow("Panel-UnlockSlotCheck", null, false);
        }
    }

    /// <summary>
    /// The bar's slots, the open ones enabled, and the turrets the player holds, checked when on
    /// the bar.
    /// </summary>
    private void FillSlots()
    {
        // All five slots are cleared first, so a slot whose turret is gone shows empty. A slot
        // is filled only when its selected type id is non-zero and the profile holds that
        // item.
        for (int i = 0; i < 5; i++)
        {
            TurretUIItem item = m_internalUI.TurretUIList.GetItem(i);
            item.Reset();

            int turretTypeID = GameApp.Instance.Profile.GetTurretSelect(i);
            ItemBase itembase = GameApp.Instance.Profile.Items.FindItemByTypeID(turretTypeID);
            item.Enabled = i < Profile.TurretSlotCount;

            if (turretTypeID != 0 && itembase != null)
            {
                item.HasBuy = true;
                item.Name = itembase.Name;
                item.Icon = itembase.Image;
                item.RankRate = 1;
            }
        }
        m_turrets = Profile.Items.TurretItems.ToList();
        m_internalUI.Inventory.Clear();
        foreach (TurretItem turret in m_turrets)
        {
            m_internalUI.Inventory.Add(new ItemInfo { Visible = true, Name = turret.Name, Icon = turret.Image, Checked = SlotOf(turret.TypeID) >= 0 });
        }
    }

    private int SlotOf(int turretTypeID)
    {
        return System.Array.IndexOf(Profile.TurretSelect, turretTypeID);
    }

    /// <summary>
    /// A turret picked from the list leaves the bar when it is on it, else takes the first open
    /// empty slot.
    /// </summary>
    public void OnSelectTurret()
    {
        int index = m_internalUI.Inventory.SelectedIndex;
        if (index < 0 || index >= m_turrets.Count)
        {
            return;
        }
        int typeID = m_turrets[index].TypeID;
        int slot = SlotOf(typeID);
        if (slot >= 0)
        {
            Profile.TurretSelect[slot] = 0;
        }
        else
        {
            slot = SlotOf(0);
            if (slot < 0 || slot >= Profile.TurretSlotCount)
            {
                return;
            }
            Profile.TurretSelect[slot] = typeID;
        }
        FillSlots();
    }

    /// <summary>
    /// A locked slot asks to open the next slot for its price, or tells that the money is short.
    /// </summary>
    public void OnSelectSlot()
    {
        if (m_internalUI.TurretUIList.SelectedIndex < Profile.TurretSlotCount)
        {
            return;
        }
        m_internalUI.UnlockMoney = CALVEFENConfig.TurretSlotMoney;
        if (Profile.CanPay(CALVEFENConfig.TurretSlotMoney, 0))
        {
            GameUIAPI.ShowWindow("Panel-UnlockSlotCheck", null, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true);
        }
    }

    /// <summary>
    /// The unlock check's confirm: the server takes the price, coins replacing missing money, and
    /// opens the next slot; its role record brings the new slot count.
    /// </summary>
    public void SendUnlockSlot()
    {
        GameUIAPI.ShowWindow("Panel-UnlockSlotCheck", null, false);
        new MsgRoleInfo().SendUnlockTurretSlot(OnUnlockSlot);
    }

    private void OnUnlockSlot(bool success)
    {
        if (success)
        {
            FillSlots();
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true);
        }
    }

    public void OnBtnStart()
    {
        m_prepareMenu.OnBtnStart();
    }

    public void OnBtnBack()
    {
        // This returns to the stage menu with this page recorded as its last page.
        m_stageMenu.Show(this);     //返回要回到最近进入的页面

    }
}
