using CALVEFEN;
using UnityEngine;

public class TurretsSelMenu : MenuPage
{
    TurretsSelContext m_internalUI;
    PrepareMenu m_prepareMenu;

    MissionMenu_Level m_stageMenu;
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);

        m_internalUI = viewModel.Context.turretsSelMenu;
        m_prepareMenu = viewModel.GetMenu<PrepareMenu>();
        m_stageMenu = viewModel.GetMenu<MissionMenu_Level>();
    }

    protected override void OnShow(bool show)
    {
        base.OnShow(show);
        if (show)
        {
            GameUIAPI.ShowWindow("Panel-TurretSelect", null, true);
            GameUIAPI.ShowWindow("Panel-Background", null, true);
            GameUIAPI.ShowWindow("Panel-playerinfo", null);
            // All five slots are cleared first, so a slot whose turret is gone shows empty. A slot
            // is filled only when its selected type id is non-zero and the profile holds that
            // item.
            for (int i = 0; i < 5; i++)
            {
                TurretUIItem item = m_internalUI.TurretUIList.GetItem(i);
                item.Reset();

                int turretTypeID = GameApp.Instance.Profile.GetTurretSelect(i);
                ItemBase itembase = GameApp.Instance.Profile.Items.FindItemByTypeID(turretTypeID);

                if (turretTypeID != 0 && itembase != null)
                {
                    item.HasBuy = true;
                    item.Name = itembase.Name;
                    item.Icon = itembase.Image;
                    item.RankRate = 1;
                }
            }
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-TurretSelect", null, false);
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
