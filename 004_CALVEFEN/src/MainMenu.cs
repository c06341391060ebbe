using System.Collections.Generic;
using CALVEFEN;

/// <summary>
/// The main menu page: opens the store, the warehouse, the stages, the PVP base, the achievements
/// and the wave mode (each opening counted by analytics), pops the pending notices when shown, and
/// starts the forced guide's first child step here.
/// </summary>
public class MainMenu : MenuPage
{
	private StoreMenu m_storeMenu;
	private WarehouseMenu m_warehouseMenu;
	private MissionMenu_Level m_stageMenu;
	private PVPModeMenu m_pvpMenu;
	private AchievementMenu m_achievementMenu;

	public override void Initialize(ViewModel viewModel)
	{
		base.Initialize(viewModel);
		m_storeMenu = viewModel.GetMenu<StoreMenu>();
		m_warehouseMenu = viewModel.GetMenu<WarehouseMenu>();
		m_stageMenu = viewModel.GetMenu<MissionMenu_Level>();
		m_pvpMenu = viewModel.GetMenu<PVPModeMenu>();
		m_achievementMenu = viewModel.GetMenu<AchievementMenu>();
	}

	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		if (show)
		{
			GameUIAPI.ShowWindow("Panel-Mainmenu", null);
			GameUIAPI.ShowWindow("Panel-Background", null, true);
			GameUIAPI.ShowWindow("Panel-playerinfo", null);
			// The entry buttons follow the player's level from now on.
			NewGuideLevelFlash.MAINMENUSHOWED = true;
			m_viewModel.PopMenu();
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-Mainmenu", null, false);
		}
	}

	public void OnBtnStore()
	{
		Hide();
		m_storeMenu.Show(this);
		Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_OPEN_MALL, Profile.Level);
	}

	public void OnBtnWarehouse()
	{
		Hide();
		m_warehouseMenu.Show(this);
		Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_OPEN_WAREHOUSE, Profile.Level);
	}

	public void OnBtnMission()
	{
		if (!IsOpen("MISSION"))
		{
			return;
		}
		Hide();
		m_stageMenu.Show(this);
		Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_OPEN_STAGE, Profile.Level);
	}

	public void OnBtnPVP()
	{
		if (!IsOpen("PVP"))
		{
			return;
		}
		Hide();
		m_pvpMenu.Show(this);
		Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_OPEN_PVP, Profile.Level);
	}

	public void OnBtnAward()
	{
		if (!IsOpen("AWARD"))
		{
			return;
		}
		Hide();
		m_achievementMenu.Show(this);
		Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_OPEN_ACHIEVEMENT, Profile.Level);
	}

	/// <summary>
	/// The wave mode has no page of its own: its context shows its panel.
	/// </summary>
	public void OnBtnXMODE()
	{
		if (!IsOpen("X-MODE"))
		{
			return;
		}
		Hide();
		m_viewModel.Context.wavemodeMenu.OnShow(true);
		Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_OPEN_XMODE, Profile.Level);
	}

	/// <summary>
	/// Whether the player's level opens the entry (NewUserGuideLevel); below it the level it opens
	/// at is told instead.
	/// </summary>
	private bool IsOpen(string name)
	{
		string tip = string.Empty;
		if (NewUserGuideLevel.NeedTip(ref tip, name))
		{
			MessageMenu.Show(tip, null, "MESSAGE");
			return false;
		}
		return true;
	}

	/// <summary>
	/// True while the current forced guide step waits to start on the main menu (no child step
	/// shown yet).
	/// </summary>
	public bool BForceGuideProcess
	{
		get
		{
			GuideComm guide = GuideComm.Instance;
			return guide.ForceChildStep == 0 && guide.IsForceStep((GUIDE_FORCE_STEP)guide.ForStep);
		}
	}

	public void ForceGuideProcess()
	{
		GuideComm.Instance.ForceStep((GUIDE_FORCE_STEP)GuideComm.Instance.ForStep, 1);
	}

	/// <summary>
	/// Which property of the guided item the upgrade guide points at: the item is the one the
	/// current guide's child step names, the property its first one neither upgrading nor at its
	/// top level. -1 when there is none.
	/// </summary>
	public int GetGuidePropertyIdx(IEnumerable<ItemBase> items, int childStep)
	{
		ForceGuideGroup group = GuideComm.Instance.GetForceGuideGroup((GUIDE_FORCE_STEP)GuideComm.Instance.ForStep);
		if (group == null || group.lstChild == null || childStep < 1 || childStep > group.lstChild.Count)
		{
			return -1;
		}
		int itemId = group.lstChild[childStep - 1].itemId;
		foreach (ItemBase item in items)
		{
			if (item.TypeID != itemId)
			{
				continue;
			}
			for (int i = 0; i < item.PropertyCount; i++)
			{
				Property property = item.GetProperty(i);
				if (property.upgradeTime == null && property.level < property.Config.LevelCount)
				{
					return i;
				}
			}
		}
		return -1;
	}
}
