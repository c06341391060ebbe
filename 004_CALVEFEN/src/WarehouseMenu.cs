/*
 * Drives the warehouse screen: it lists the player's items in reusable inventory rows, shows
 * details and per-property upgrade data for the selected item, and sends level-up, max-upgrade and
 * speed-up requests. OnShow or a tab button calls FillItems, which rebuilds m_items and the row
 * list in the same order; picking a row goes through OnSelectionChange to SelectItem and
 * UpdateUpgradeDetail. Choosing a property in OnBtnPropertyHandlerNew stores m_currentProperty and
 * willLevel, which the OK and Max handlers and SendEndUpgradeProperty then read. Update refreshes
 * the detail about once a second and shows finished-upgrade notices, and many handlers also move
 * the upgrade guide steps forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CALVEFEN;
using Aperture;
using EZData;
using GameGUI;
using gk;
using static NetMsg;
using UnityEngine;

public class WarehouseMenu : MenuPage
{
	public UIWidget detailBtn;

	/// <summary>
	/// Row data bound to the inventory grid. Rows are reused by index across refills and never
	/// removed; rows past the current item count are only hidden.
	/// </summary>
	private Collection<ItemInfo> m_internalData;

	private WarehouseContext m_internalUI;

	private StoreMenu m_storeMenu;

	/// <summary>
	/// Items behind the visible rows. Index i here matches row i in m_internalData, and
	/// OnSelectionChange relies on that to map a selected row back to its item.
	/// </summary>
	private ItemBase[] m_items;

	private ItemBase m_currentItem;

	/// <summary>
	/// Property picked in the upgrade dialog by OnBtnPropertyHandlerNew; it stays null until then,
	/// and the OK and Max handlers do nothing while it is null.
	/// </summary>
	private CALVEFEN.Property m_currentProperty;

	/// <summary>
	/// Level the picked property was aiming at when the dialog opened. SendEndUpgradeProperty drops
	/// the request if the property's level has moved since then.
	/// </summary>
	private int willLevel;

	private IEnumerable<ItemBase> m_filledItems;

	/// <summary>
	/// Time.time of the last periodic detail refresh in Update, used to limit refreshes to about
	/// one per second.
	/// </summary>
	private float m_updateTime;

    /// <summary>
    /// True while a finished-upgrade notice is on screen. It stops Update from rebuilding the
    /// notice every frame and is cleared only when the last notice is closed.
    /// </summary>
    private bool m_bShowEndUpgradeNotification;

	public override void Initialize(ViewModel viewModel)
	{
		base.Initialize(viewModel);
		base.DefaultLastPage = viewModel.GetMenu<MainMenu>();
		m_storeMenu = viewModel.GetMenu<StoreMenu>();
		m_internalUI = viewModel.Context.warehouseMenu;
		m_internalData = m_internalUI.Inventory;
		// Row selection in the shared inventory collection is routed to OnSelectionChange, which
		// finds the item through m_items.
		viewModel.Context.warehouseMenu.Inventory.OnSelectionChange += OnSelectionChange;
	}

	protected void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		// The inner UI gets both show and hide; everything after the early return runs only when
		// the page opens.
		m_internalUI.OnShow(show);
		if (!show)
		{
			return;
		}
		GuideComm.Instance.bMaxGradeUp = false;
		m_internalUI.UnCheckButton();
		// Opening always starts on the "all" tab with every item listed, after any earlier tab
		// check has been cleared.
		m_internalUI.AllButtonChecked = true;
		FillItems(Profile.Items.All);
		// Pending finished-upgrade records are shown as soon as the page opens, without waiting
		// for Update to notice them.
		EndUpgradeNotification();
        // Guide steps are only moved forward outside the tutorial. A weapon guide that is just
        // beginning is first stepped past its begin step and then set to step 4, the same step an
        // ongoing weapon guide at step 3 reaches.
        if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT) && !GameApp.Instance.InTutorial)
		{
            GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 4);
		}
        if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 3) && !GameApp.Instance.InTutorial)
        {
            GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 4);
        }
        else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN) && !GameApp.Instance.InTutorial)
        {
            GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.UPGRADE_WEAPON_BEGIN);
            GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 4);
        }
	}

	private void FillItems<T>(IEnumerable<T> items) where T : ItemBase
	{
		// The source is materialised once, because it may be a lazy query and is indexed and
		// counted several times below.
		T[] array = items.ToArray();
		m_items = new ItemBase[array.Length];
		for (int i = 0; i < m_items.Length; i++)
		{
			m_items[i] = array[i];
		}
		m_filledItems = m_items;
		for (int j = 0; j < m_items.Length; j++)
		{
			ItemBase itemBase = m_items[j];
			IUpgradableItem upgradableItem = itemBase as IUpgradableItem;
			// Rank is shown as a fraction, so rank 3 gives 0.6 and rank 5 gives 1.0; items that
			// cannot be upgraded show 0.
			float num = ((upgradableItem != null) ? ((float)upgradableItem.Rank * 0.2f) : 0f);
			// Only prop items show a count, for example "X3"; other rows get null.
			string itemCount = ((itemBase is PropItem) ? ("X" + itemBase.Count) : null);
			IEnumerable<StoreGoods<WeaponItemType>> weapons = GameApp.Instance.StoreData.Weapons;
			IEnumerable<StoreGoods<PropItemType>> props = GameApp.Instance.StoreData.Props;
			int level = GameApp.Instance.Profile.Level;
			bool flag = false;
			bool flag2 = false;
			string text = string.Empty;
			// An item is locked when a store entry with the same localised name needs a higher
			// player level than the player has. text holds that level; if several entries match,
			// the last one wins.
			foreach (StoreGoods<WeaponItemType> item in weapons)
			{
				if (item.Name == itemBase.LocName && item.RequiredLevel > level)
				{
					flag2 = true;
					text = item.RequiredLevel.ToString();
					flag = true;
				}
			}
			// flag is set only when a locked weapon entry matched, so the props store is searched
			// only when no weapon lock was found.
			if (!flag)
			{
				foreach (StoreGoods<PropItemType> item2 in props)
				{
					if (item2.Name == itemBase.LocName && item2.RequiredLevel > level)
					{
						flag2 = true;
						text = item2.RequiredLevel.ToString();
					}
				}
			}
			bool flag3 = false;
			// Walks the 8 fight slots. flag3 becomes true when this item is equipped in a slot and
			// at least one property is affordable with Money, is below its level cap, and the
			// player's level reaches the UpgradeTipStarShow threshold for the item's rank.
			for (int k = 0; k < 8; k++)
			{
				ItemBase selectFightItem = GameApp.Instance.Profile.GetSelectFightItem(k);
				if (selectFightItem == null || !(selectFightItem.LocName == itemBase.LocName))
				{
					continue;
				}
				IUpgradableItem upgradableItem2 = selectFightItem as IUpgradableItem;
				for (int l = 0; l < upgradableItem2.CurrentRank.PropertiesCount; l++)
				{
					if (upgradableItem2.GetProperty(l).Config.Money <= GameApp.Instance.Profile.Money && upgradableItem2.GetProperty(l).level < upgradableItem2.GetProperty(l).Config.LevelCount && (long)CALVEFENConfig.UpgradeTipStarShow[upgradableItem2.Rank] <= GameApp.Instance.Profile.Level)
					{
						flag3 = true;
						break;
					}
				}
			}
			// An existing row is overwritten in place; when there are more items than rows, a new
			// row is appended with the same basic fields.
			ItemInfo item3 = m_internalData.GetItem(j);
			if (item3 != null)
			{
				item3.Checked = false;
				item3.Visible = true;
				item3.Name = itemBase.LocName;
				item3.Icon = itemBase.Image;
				item3.Rank = num;
				item3.ItemCount = itemCount;
				item3.LockedFlag = flag2;
				item3.ReqLvl = text;
				item3.CanUpgradeVisible = flag3;
				if (itemBase is WeaponItem)
				{
					WeaponItem weaponItem = itemBase as WeaponItem;
					// The three category checks are independent; a weapon in none of these
					// categories keeps the sprite name its row already had.
					if (weaponItem.Category == WeaponItemType.WeaponCategory.Secondary)
					{
						item3.WeaponTypeIcon = "qiang1";
					}
					if (weaponItem.Category == WeaponItemType.WeaponCategory.Primary)
					{
						item3.WeaponTypeIcon = "qiang2";
					}
					if (weaponItem.Category == WeaponItemType.WeaponCategory.Heavy)
					{
						item3.WeaponTypeIcon = "qiang3";
					}
				}
				else
				{
					item3.WeaponTypeIcon = string.Empty;
				}
			}
			else
			{
				m_internalData.Add(new ItemInfo
				{
					Visible = true,
					Checked = false,
					Name = itemBase.LocName,
					Icon = itemBase.Image,
					Rank = num,
					ItemCount = itemCount,
					LockedFlag = flag2,
					CanUpgradeVisible = false
				});
			}
		}
		// Rows left from an earlier, longer list are hidden, so switching from 20 items to 5 hides
		// rows 5 to 19.
		if (m_internalData.Count > m_filledItems.Count())
		{
			for (int m = m_filledItems.Count(); m < m_internalData.Count; m++)
			{
				ItemInfo item4 = m_internalData.GetItem(m);
				if (item4 != null)
				{
					item4.Visible = false;
				}
			}
		}
		// While an upgrade guide is running, the first row is not selected automatically, so the
		// guide can steer the selection.
		if (!GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT) && !GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON))
		{
			ItemInfo item5 = m_internalUI.Inventory.GetItem(0);
			if (item5 != null)
			{
				item5.Checked = true;
				m_internalUI.Inventory.SelectItem(0);
			}
		}
		// Splits the items into two rows and rounds up: 7 items give 4 per line, 6 items give 3.
		int maxPerLine = ((m_items.Length % 2 != 1) ? (m_items.Length / 2) : (m_items.Length / 2 + 1));
		GameUIAPI.SetGridMaxPerLine("Panel-Warehouse", "UIGrid", maxPerLine);
	}

	public void OnSelectionChange()
	{
		int selectedIndex = m_viewModel.Context.warehouseMenu.Inventory.SelectedIndex;
		// The range check covers a cleared selection (negative index) and stale rows that point
		// past the current item list.
		if (selectedIndex >= 0 && selectedIndex < m_items.Length)
		{
			ItemBase itemBase = m_items[selectedIndex];
			SelectItem(itemBase);
			// At guide step 5 the next step depends on which property index MainMenu marks for the
			// guide: index 0 goes to step 6 and index 1 to step 8 for turrets, or to step 9 for
			// weapons. Any other index leaves the step as it is.
			if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 5))
			{
				int guidePropertyIdx = m_viewModel.GetMenu<MainMenu>().GetGuidePropertyIdx(GameApp.Instance.Profile.Items.TurretItems, 5);
				if (guidePropertyIdx == 0)
				{
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 6);
				}
				else if (guidePropertyIdx == 1)
				{
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 8);
				}
			}
			else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 5))
			{
				int guidePropertyIdx2 = m_viewModel.GetMenu<MainMenu>().GetGuidePropertyIdx(GameApp.Instance.Profile.Items.WeaponItems, 5);
				if (guidePropertyIdx2 == 0)
				{
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 6);
				}
				else if (guidePropertyIdx2 == 1)
				{
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 9);
				}
			}
		}
	}

	private void SelectItem(ItemBase item)
	{
		// The selected item is kept so that Update, the upgrade handlers and OnFinishUpgrade can
		// refresh it later.
		m_currentItem = item;
		m_internalUI.UpgradeDataInfoAll.LocName = item.Name;
		m_internalUI.UpgradeDataInfoAll.bCard = false;
		// Rotation and the card flag are reset here before the type-specific setters, which change
		// them only for weapons and cards.
		m_internalUI.UpgradeDataInfoAll.GunRotation = 0f;
		m_internalUI.UpgradeDataInfoAll.bSelect = true;
		if (item is WeaponItem)
		{
			SetWeaponDetail(item as WeaponItem);
		}
		else if (item is PropItem)
		{
			SetPropDetail(item as PropItem);
		}
		else if (item is CardItem)
		{
			SetCardDetail(item as CardItem);
		}
		// Runs for every item type; UpdateUpgradeDetail itself stops after the card timer for
		// items that cannot be upgraded.
		UpdateUpgradeDetail(item);
	}

	private void SetWeaponDetail(WeaponItem item)
	{
		m_internalUI.UpgradeDataInfoAll.GunRotation = -30f;
		WeaponAward rewardByName = GameApp.Instance.LuckySystem.GetRewardByName(item.Name);
		Property property = item.GetProperty("lucky");
		m_internalUI.UpgradeDataInfoAll.TimeDesp = string.Empty;
		// A lucky description is built only when the weapon has a lucky-system reward and a
		// "lucky" property; otherwise the description is cleared.
		if (rewardByName != null && property != null)
		{
			Localization localizationEx = GameApp.Instance.LocalizationEx;
			string text = localizationEx["Lucky.UI.Desc"];
			for (int i = 0; i < rewardByName.ListReward.Count; i++)
			{
				text += StoreMenu.GetItemDesc(rewardByName.ListReward[i]);
				// Joins reward descriptions as "A, B or C": every item but the last two is
				// followed by a comma and the one before last by "or". With two rewards only "or"
				// is used, and one reward has no separator.
				if (rewardByName.ListReward.Count >= 2)
				{
					if (i <= rewardByName.ListReward.Count - 3)
					{
						text += localizationEx["Lucky.UI.Comma"];
					}
					else if (i <= rewardByName.ListReward.Count - 2)
					{
						text += localizationEx["Lucky.UI.Or"];
					}
				}
			}
			m_internalUI.UpgradeDataInfoAll.Desp = text;
		}
		else
		{
			m_internalUI.UpgradeDataInfoAll.Desp = string.Empty;
		}
	}

	private void SetPropDetail(PropItem item)
	{
		m_internalUI.UpgradeDataInfoAll.TimeDesp = string.Empty;
		m_internalUI.UpgradeDataInfoAll.Desp = item.TypeInfo.Description;
	}

	private void SetCardDetail(CardItem item)
	{
		Localization localizationEx = GameApp.Instance.LocalizationEx;
		// The localisation entry for the card name is used as a format string with the duration as
		// its argument.
		string desp = string.Format(localizationEx["ItemDesc." + item.Name], item.Duration);
		m_internalUI.UpgradeDataInfoAll.TimeDesp = string.Empty;
		m_internalUI.UpgradeDataInfoAll.Desp = desp;
		m_internalUI.UpgradeDataInfoAll.bCard = true;
		CardItem cardItem = item;
		if (cardItem != null)
		{
			// Count is treated as seconds of time left. 125 seconds shows "02:05"; whole minutes
			// are not wrapped into hours, so 3725 seconds shows "62:05". Zero or less shows the
			// expired text.
			TimeSpan timeSpan = TimeSpan.FromSeconds(cardItem.Count);
			if (timeSpan.TotalSeconds > 0.0)
			{
				m_internalUI.UpgradeDataInfoAll.TimeDesp = string.Format(localizationEx["Warehouse.CardSurTime"], $"{(int)timeSpan.TotalMinutes:00}:{timeSpan.Seconds:00}");
			}
			else
			{
				m_internalUI.UpgradeDataInfoAll.TimeDesp = localizationEx["Warehouse.CardOutTime"];
			}
		}
	}

	private void OnFinishUpgrade(IUpgradableItem upItem)
	{
		// Reference comparison: only a finish for the currently selected item refreshes the detail
		// panel and the selected row's rank.
		if ((object)upItem != (object)m_currentItem)
		{
			return;
		}
		SelectItem((ItemBase)upItem);
		m_internalData.SelectedItem.Rank = (float)upItem.Rank * 0.2f;
	}

	public void OnBtnAll()
	{
		FillItems(Profile.Items.All);
	}

	public void OnBtnWeaponUpgrade()
	{
		LevelScoreMenu levelScoreMenu = m_viewModel.GetMenuByType(typeof(LevelScoreMenu)) as LevelScoreMenu;
		MainMenu mainMenu = m_viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
		// Goes back to the main menu with LevelScoreMenu as its previous page, then opens the
		// warehouse from there.
		mainMenu.Show(levelScoreMenu);
		mainMenu.OnBtnWarehouse();
		// The coroutine is started by method name, so renaming OnBtnWeaponProcess breaks this call
		// without any compile error.
		StartCoroutine("OnBtnWeaponProcess");
	}

	private IEnumerator OnBtnWeaponProcess()
	{
		// The 0.3 second wait lets the warehouse finish opening before the weapons tab is
		// switched.
		yield return new WaitForSeconds(0.3f);
		m_internalUI.OnBtnWeapons();
	}

    public void OnBtnTurretUpgrade()
    {
        LevelScoreMenu levelScoreMenu = m_viewModel.GetMenuByType(typeof(LevelScoreMenu)) as LevelScoreMenu;
        MainMenu mainMenu = m_viewModel.GetMenuByType(typeof(MainMenu)) as MainMenu;
        mainMenu.Show(levelScoreMenu);
        mainMenu.OnBtnWarehouse();
        // Same flow as OnBtnWeaponUpgrade, but it ends on the turrets tab; the string must match
        // OnBtnTurretsProcess.
        this.StartCoroutine("OnBtnTurretsProcess");
    }
    private IEnumerator OnBtnTurretsProcess()
    {
        yield return new WaitForSeconds(0.3f);
        this.m_internalUI.OnBtnTurrets();
    }

	public void OnBtnWeapons()
	{
		FillItems(Profile.Items.WeaponItems);
		// Opening the weapons tab is guide step 4's action, so the weapon guide moves to step 5
		// here.
		if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 4))
		{
			GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 5);
		}
	}

	public void OnBtnTurrets()
	{
		FillItems(Profile.Items.TurretItems);
		if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 4))
		{
			GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 5);
		}
	}

	public void OnAllItemDetail()
	{
		GameUIAPI.ShowWindow("Panel-UpgradeDetail", null, true, true);
	}

	public void OnAllItemDetailClose()
	{
		GameUIAPI.ShowWindow("Panel-UpgradeDetail", null, false, false);
	}

	public void OnCurrentPropertyMax()
	{
		if (!(m_currentItem == null) && m_currentProperty != null)
		{
			// maxMoney and maxCoin are the strings written by the non-speed-up branch of
			// OnBtnPropertyHandlerNew, so the dialog must have been opened that way for int.Parse
			// to get numbers.
			if (!Profile.CanPay(int.Parse(m_internalUI.CurrentPropertyInfo.maxMoney), int.Parse(m_internalUI.CurrentPropertyInfo.maxCoin)))
			{
				GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true, true);
			}
			else
			{
				Singleton<UmengEventStatistics>.Instance.EventItemUpgrade(m_currentItem, UmengEventStatistics.UPGRADE_TYPE.E_MAX, -1);
				new MsgItemInfo().SendMaxLevelUpProperty(m_currentItem, m_currentProperty.index, null);
				GameUIAPI.ShowWindow("Panel-UpgradeTip", null, false, false);
			}
			// Guide steps move forward whether or not the payment check passed. bMaxGradeUp is set
			// only on the later guide steps that use the max upgrade.
			if (GuideComm.Instance != null)
			{
				if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 7))
				{
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 8);
				}
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 9))
				{
					GuideComm.Instance.bMaxGradeUp = true;
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 10);
				}
				else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 10))
				{
					GuideComm.Instance.bMaxGradeUp = true;
					GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 12);
				}
			}
		}
	}

	public void OnCurrentPropertyOK()
	{
		if (m_currentItem == null || m_currentProperty == null)
		{
			return;
		}
		// The dialog has two modes: a normal level-up paid in Money, or, when bSpeedup is set,
		// finishing a running upgrade paid in coins.
		if (!m_internalUI.CurrentPropertyInfo.bSpeedup)
		{
			Singleton<UmengEventStatistics>.Instance.EventItemUpgrade(m_currentItem, UmengEventStatistics.UPGRADE_TYPE.E_UPGRADE, -1);
			if (Profile.CanPay(m_currentProperty.Config.Money, 0))
			{
				SendUpgradeProperty();
			}
			else
			{
				GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true, true);
			}
		}
		else
		{
			// Without a running upgrade timer there is nothing to speed up, so the method returns
			// and the tip window stays open.
			DateTime? upgradeTime = m_currentProperty.upgradeTime;
			if (!upgradeTime.HasValue)
			{
				return;
			}
			TimeSpan timeSpan = m_currentProperty.upgradeTime.Value - TimeManager.Instance.GetServerNow();
			// Coins are charged per started CoolMinute block of time left: with 7.5 minutes left
			// and a CoolMinute of 5, ceil(1.5) charges 2.
			int num = Mathf.CeilToInt((float)timeSpan.TotalMinutes / CALVEFENConfig.CoolMinute);
			Singleton<UmengEventStatistics>.Instance.EventItemUpgrade(m_currentItem, UmengEventStatistics.UPGRADE_TYPE.E_ACCEL, num);
			if (Profile.CanPay(0, num))
			{
				SendEndUpgradeProperty();
			}
			else
			{
				GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true, true);
			}
		}
		// The tip window closes after either mode, even when the not-enough-coin panel was opened.
		GameUIAPI.ShowWindow("Panel-UpgradeTip", null, false, false);
	}

	public void OnCurrentPropertyClose()
	{
		GameUIAPI.ShowWindow("Panel-UpgradeTip", null, false, false);
	}

	public void OnBtnProps()
	{
		FillItems(Profile.Items.PropItems);
	}

	public void OnBtnCards()
	{
		FillItems(Profile.Items.CardItems);
	}

	public void OnBtnStore()
	{
		Hide();
		// The store is shown with this page's previous page as its own previous page, so leaving
		// the store skips the warehouse.
		m_storeMenu.Show(LastPage);
	}

	public void OnStopUpgradeClick()
	{
		MessageMenu.Show(GameApp.Instance.LocalizationEx["TIPS_IS_LEV_LACK_GRADE"], null, "MESSAGE");
	}

	public void OnBtnUpgradeDetail()
	{
		UpdateUpgradeDetail(m_currentItem);
		GameUIAPI.ShowWindow("Panel-Upgrade", null, true, true);
	}

	public void OnBtnCloseUpgrade()
	{
		GameUIAPI.ShowWindow("Panel-Upgrade", null, false, false);
	}

	public void OnBtnUpgradeProperty()
	{
		GameUIAPI.ShowWindow("Panel-UpgradeCheck", null, true, true);
	}

	public void UpdateUpgradeDetail(ItemBase item)
	{
		// The card timer text is refreshed here too, so the once-per-second Update keeps the
		// countdown moving.
		if (item is CardItem)
		{
			Localization localizationEx = GameApp.Instance.LocalizationEx;
			CardItem cardItem = item as CardItem;
			if (cardItem != null)
			{
				TimeSpan timeSpan = TimeSpan.FromSeconds(cardItem.Count);
				if (timeSpan.TotalSeconds > 0.0)
				{
					m_internalUI.UpgradeDataInfoAll.TimeDesp = string.Format(localizationEx["Warehouse.CardSurTime"], $"{(int)timeSpan.TotalMinutes:00}:{timeSpan.Seconds:00}");
				}
				else
				{
					m_internalUI.UpgradeDataInfoAll.TimeDesp = localizationEx["Warehouse.CardOutTime"];
				}
			}
		}
		if (!(item is IUpgradableItem))
		{
			return;
		}
		IUpgradableItem upgradableItem = (IUpgradableItem)item;
		if (upgradableItem.CurrentRank == null)
		{
			return;
		}
		m_internalUI.PropertyCount = upgradableItem.CurrentRank.PropertiesCount;
		// When the speed-up dialog is open, its countdown and coin cost are refreshed. Once the
		// property's timer is gone because the upgrade finished, the dialog is closed and taken
		// out of speed-up mode.
		if (m_currentProperty != null && m_internalUI.CurrentPropertyInfo.bSpeedup)
		{
			DateTime? upgradeTime = m_currentProperty.upgradeTime;
			if (!upgradeTime.HasValue)
			{
				GameUIAPI.ShowWindow("Panel-UpgradeTip", null, false, false);
				m_internalUI.CurrentPropertyInfo.bSpeedup = false;
			}
			else
			{
				TimeSpan timeSpan = m_currentProperty.upgradeTime.Value - TimeManager.Instance.GetServerNow();
				m_internalUI.CurrentPropertyInfo.speedTime = $"{(int)timeSpan.TotalMinutes:00}:{timeSpan.Seconds:00}";
				int num = Mathf.CeilToInt((float)timeSpan.TotalMinutes / CALVEFENConfig.CoolMinute);
				m_internalUI.CurrentPropertyInfo.speedTip = num.ToString();
			}
		}
		// flag is true when the item is equipped in any of the 8 fight slots; upgrade hints below
		// are shown only for equipped items.
		bool flag = false;
		for (int i = 0; i < 8; i++)
		{
			ItemBase selectFightItem = GameApp.Instance.Profile.GetSelectFightItem(i);
			if (selectFightItem != null && selectFightItem.LocName == item.LocName)
			{
				flag = true;
				break;
			}
		}
		// The panel has 4 fixed property slots. Each is reset first, so slots past PropertiesCount
		// stay blank instead of showing data from an earlier item.
		for (int j = 0; j < 4; j++)
		{
			UpgradeData item2 = m_internalUI.UpgradeDataInfoAll.PropertyData.GetItem(j);
			item2.Reset();
			if (j >= upgradableItem.CurrentRank.PropertiesCount)
			{
				continue;
			}
			item2.nIndex = j;
			item2.DataVisible = true;
			Property property = upgradableItem.GetProperty(j);
			item2.LocName = property.Config.LocName;
			item2.Icon = property.Config.Icon;
			item2.CurrentValue = property.GetValue().ToString();
			if (item2.LocName.ToLower() == "luck" || item2.LocName.ToLower() == "lucky")
			{
				item2.CurrentValue += "%";
			}
			// Pips 1 to 6 are shown up to the property's level cap and filled up to its current
			// level; a cap of 4 at level 2 shows four pips with two filled.
			item2.bLevelCount1 = property.Config.LevelCount >= 1;
			item2.bLevelCount2 = property.Config.LevelCount >= 2;
			item2.bLevelCount3 = property.Config.LevelCount >= 3;
			item2.bLevelCount4 = property.Config.LevelCount >= 4;
			item2.bLevelCount5 = property.Config.LevelCount >= 5;
			item2.bLevelCount6 = property.Config.LevelCount >= 6;
			item2.bReached1 = property.level >= 1;
			item2.bReached2 = property.level >= 2;
			item2.bReached3 = property.level >= 3;
			item2.bReached4 = property.level >= 4;
			item2.bReached5 = property.level >= 5;
			item2.bReached6 = property.level >= 6;
			// The maximum value always comes from the first rank's config, whatever rank the item
			// has now.
			item2.MaxValue = upgradableItem.ItemConfig.Ranks[0].GetProperty(j).MostValue;
			if (item2.LocName.ToLower() == "luck" || item2.LocName.ToLower() == "lucky")
			{
				item2.MaxValue += "%";
			}
			// The next-level value is filled only below the cap, since GetValue(level + 1) would
			// read past the last level.
			if (property.level >= property.Config.LevelCount)
			{
				item2.bMax = true;
			}
			else
			{
				item2.WillValue = property.Config.GetValue(property.level + 1).ToString();
				if (item2.LocName.ToLower() == "luck" || item2.LocName.ToLower() == "lucky")
				{
					item2.WillValue += "%";
				}
			}
			DateTime? upgradeTime2 = property.upgradeTime;
			if (upgradeTime2.HasValue)
			{
				TimeSpan timeSpan2 = property.upgradeTime.Value - TimeManager.Instance.GetServerNow();
				item2.timeSpan = $"{(int)timeSpan2.TotalMinutes:00}:{timeSpan2.Seconds:00}";
			}
			item2.bSpeedUp = property.upgradeTime.HasValue;
			item2.bSpeeduping1 = false;
			item2.bSpeeduping2 = false;
			item2.bSpeeduping3 = false;
			item2.bSpeeduping4 = false;
			item2.bSpeeduping5 = false;
			// A running upgrade shows its coin speed-up cost, worked out like the OK handler, and
			// marks the pip being upgraded (level + 1, for levels 1 to 5 only). Otherwise the
			// Money cost of the next level is shown.
			if (item2.bSpeedUp)
			{
				TimeSpan timeSpan3 = property.upgradeTime.Value - TimeManager.Instance.GetServerNow();
				int num2 = Mathf.CeilToInt((float)timeSpan3.TotalMinutes / CALVEFENConfig.CoolMinute);
				item2.realmoney = num2.ToString();
				if (property.level + 1 <= 5)
				{
					if (property.level + 1 == 1)
					{
						item2.bSpeeduping1 = true;
					}
					if (property.level + 1 == 2)
					{
						item2.bSpeeduping2 = true;
					}
					if (property.level + 1 == 3)
					{
						item2.bSpeeduping3 = true;
					}
					if (property.level + 1 == 4)
					{
						item2.bSpeeduping4 = true;
					}
					if (property.level + 1 == 5)
					{
						item2.bSpeeduping5 = true;
					}
				}
			}
			else
			{
				item2.virtualmoney = property.Config.Money.ToString();
			}
			item2.CanUpgradeVisible = false;
			if (property.Config.Money <= GameApp.Instance.Profile.Money && flag && !item2.bMax && (long)CALVEFENConfig.UpgradeTipStarShow[upgradableItem.Rank] <= GameApp.Instance.Profile.Level)
			{
				item2.CanUpgradeVisible = true;
			}
		}
		ItemInfo selectedItem = m_internalUI.Inventory.SelectedItem;
		if (selectedItem != null)
		{
			selectedItem.Rank = (float)upgradableItem.Rank * 0.2f;
		}
		// Rows already showing the upgrade hint are checked again against the player's Money and
		// level. Because only rows that show the hint are visited, this pass can clear hints but
		// never adds one.
		for (int k = 0; k < m_internalData.Count; k++)
		{
			ItemInfo item3 = m_internalData.GetItem(k);
			if (item3 == null || !item3.CanUpgradeVisible)
			{
				continue;
			}
			for (int l = 0; l < m_items.Length; l++)
			{
				if (!(m_items[l].LocName == item3.Name))
				{
					continue;
				}
				bool flag2 = false;
				IUpgradableItem upgradableItem2 = m_items[l] as IUpgradableItem;
				for (int m = 0; m < upgradableItem2.CurrentRank.PropertiesCount; m++)
				{
					if (upgradableItem.GetProperty(m) != null && upgradableItem.GetProperty(m).Config.Money <= GameApp.Instance.Profile.Money && upgradableItem2.GetProperty(m).level < upgradableItem2.GetProperty(m).Config.LevelCount && (long)CALVEFENConfig.UpgradeTipStarShow[upgradableItem.Rank] <= GameApp.Instance.Profile.Level)
					{
						flag2 = true;
						break;
					}
				}
				item3.CanUpgradeVisible = flag2;
			}
		}
	}

	public void OnBtnPropertyHandler(int propertyIndex, int levelIndex)
	{
	}

	public void OnBtnPropertyHandlerNew(int propertyIndex, bool bSpeedUp)
	{
		// The cast requires the selected item to be upgradable; the handler is expected to be
		// reached from the property slots only.
		IUpgradableItem upgradableItem = (IUpgradableItem)m_currentItem;
		CALVEFEN.Property property = upgradableItem.GetProperty(propertyIndex);
		if (property == null)
		{
			return;
		}
		m_currentProperty = property;
		// willLevel records the target level so that a later speed-up request can tell if the
		// property changed while the dialog was open.
		willLevel = property.level + 1;
		m_internalUI.CurrentPropertyInfo.LocName = property.Config.LocName;
		m_internalUI.CurrentPropertyInfo.Minute = $"{(int)property.Config.Time:00}:{0:00}";
		// The percent sign is added here only for the exact name "luck".
		if (property.Config.LocName.ToLower() == "luck")
		{
			m_internalUI.CurrentPropertyInfo.currValue = property.GetValue().ToString() + "%";
			m_internalUI.CurrentPropertyInfo.willValue = property.Config.GetValue(property.level + 1).ToString() + "%";
		}
		else
		{
			m_internalUI.CurrentPropertyInfo.currValue = property.GetValue().ToString();
			m_internalUI.CurrentPropertyInfo.willValue = property.Config.GetValue(property.level + 1).ToString();
		}
		// Speed-up mode reads upgradeTime.Value, so it needs a running upgrade timer;
		// Nullable.Value throws when none exists.
		if (bSpeedUp)
		{
			m_internalUI.CurrentPropertyInfo.bSpeedup = true;
			TimeSpan timeSpan = property.upgradeTime.Value - TimeManager.Instance.GetServerNow();
			m_internalUI.CurrentPropertyInfo.speedTime = $"{(int)timeSpan.TotalMinutes:00}:{timeSpan.Seconds:00}";
			int num = Mathf.CeilToInt((float)timeSpan.TotalMinutes / CALVEFENConfig.CoolMinute);
			m_internalUI.CurrentPropertyInfo.speedTip = num.ToString();
			GameUIAPI.ShowWindow("Panel-UpgradeTip", null, true, true);
		}
		else
		{
			// The max upgrade covers every remaining level. With Money 100, cap 5 and level 2,
			// money is 300, and the coin cost is three CoolMinute-rounded upgrade times plus the
			// coins GetReplacePayCoin gives for 300.
			int money = property.Config.Money * (property.Config.LevelCount - property.level);
			int num2 = Mathf.CeilToInt((float)property.Config.Time / CALVEFENConfig.CoolMinute) * (property.Config.LevelCount - property.level) + Profile.GetReplacePayCoin(money);
			int reMainMoney = Profile.GetReMainMoney(money);
			int num3 = reMainMoney;
			// When GetReMainMoney returns a positive value the full money total is shown;
			// otherwise its own result is shown.
			if (reMainMoney > 0)
			{
				num3 = money;
			}
			m_internalUI.CurrentPropertyInfo.maxMoney = num3.ToString();
			m_internalUI.CurrentPropertyInfo.maxCoin = num2.ToString();
			m_internalUI.CurrentPropertyInfo.bSpeedup = false;
			m_internalUI.CurrentPropertyInfo.bChange = true;
			int needCoin = Profile.GetNeedCoin(property.Config.Money);
			m_internalUI.CurrentPropertyInfo.moneyTip2 = string.Format(GameApp.Instance.LocalizationEx["Warehouse.MoneyTip2"], needCoin);
			// The money-to-coin hint (bChange) is hidden only when Money alone can pay and no coin
			// replacement is needed.
			if (Profile.CanPay(property.Config.Money, 0) && !Profile.IsNeedCoinReplacePay(property.Config.Money))
			{
				m_internalUI.CurrentPropertyInfo.bChange = false;
			}
			m_internalUI.CurrentPropertyInfo.moneyTip1 = string.Format(GameApp.Instance.LocalizationEx["Warehouse.MoneyTip1"], property.Config.Money.ToString(), property.Config.LocName);
			GameUIAPI.ShowWindow("Panel-UpgradeTip", null, true, true);
			// Opening the dialog is the action of several guide steps: turret 6 and 8 and weapon 6
			// and 9 each move one step on.
			if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 6))
			{
				GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 7);
			}
			else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 8))
			{
				GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_TURRENT, 9);
			}
			else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 6))
			{
				GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 7);
			}
			else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 9))
			{
				GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 10);
			}
		}
	}

	public void SendUpgradeProperty()
	{
		// Payment is checked again here, so a direct call without enough Money sends nothing.
		if (Profile.CanPay(m_currentProperty.Config.Money, 0))
		{
			new MsgItemInfo().SendLevelUpProperty(m_currentItem, m_currentProperty.index, OnPropertyUpgrade);
		}
	}

	public void OnPropertyUpgrade(bool result)
	{
		IUpgradableItem upgradableItem = (IUpgradableItem)m_currentItem;
		if (result)
		{
			// After the server accepts, the item's completion callback is pointed at OnEndGrade
			// and the panel is refreshed to show the running timer.
			upgradableItem.OnEndUpgrade = new OnEndUpgrade(OnEndGrade);
			UpdateUpgradeDetail(m_currentItem);
		}
	}

	public void OnEndGrade(ItemBase item)
	{
		IUpgradableItem upgradableItem = (IUpgradableItem)item;
		// After an upgrade completes, the max-level message is shown once the item reports that it
		// cannot be upgraded further.
		if (upgradableItem != null && !upgradableItem.CanUpgrade)
		{
			MessageMenu.Show(GameApp.Instance.LocalizationEx["Confirm.MaxLevel"], null, "MESSAGE");
		}
	}

	public void SendEndUpgradeProperty()
	{
		Property property = m_currentProperty;
		// If the property already reached the target level, for example because the timer ran out,
		// the speed-up request is not sent.
		if (willLevel != property.level + 1)
		{
			return;
		}
		TimeSpan timeSpan = property.upgradeTime.Value - TimeManager.Instance.GetServerNow();
		int num = Mathf.CeilToInt((float)timeSpan.TotalMinutes / CALVEFENConfig.CoolMinute);
		if (Profile.CanPay(0, num))
		{
			new MsgItemInfo().SendEndLevelUpProperty(m_currentItem, m_currentProperty.index, null);
		}
		else
		{
			GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true, true);
		}
	}

	private void Update()
	{
		// The detail panel, including timers and costs, is rebuilt at most about once per second
		// rather than every frame.
		if (m_updateTime + 1f < Time.time)
		{
			if (m_currentItem != null)
			{
				UpdateUpgradeDetail(m_currentItem);
			}
			m_updateTime = Time.time;
		}
        // New finished-upgrade records show a notice only when none is on screen, so a new batch
        // waits until the current one is closed.
        if (!m_bShowEndUpgradeNotification && Profile.endUpgradeRecord.m_RecordMaps.Count > 0)
        {
            EndUpgradeNotification();
        }
	}

	public void OnBtnCloseEndUpgradeNotification()
	{
		if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 8))
		{
			GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 9);
		}
		else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 11))
		{
			GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 12);
		}
		// Records that arrived while the notice was open are shown straight away as the next
		// batch; otherwise the flag is cleared so Update can show the next notice.
		if (Profile.endUpgradeRecord.m_RecordMaps.Count > 0)
		{
			EndUpgradeNotification();
		}
		else
		{
			m_bShowEndUpgradeNotification = false;
			GameUIAPI.ShowWindow("Panel-UpgradeNotify", null, true, false);
		}
	}

	public void EndUpgradeNotification()
	{
		// This can run before the page was initialised, for example from OnShow or Update, so it
		// initialises itself from the shared ViewModel and gives up if the UI is still missing.
		if (m_internalUI == null)
		{
			Initialize(ViewModel.Instance);
			if (m_internalUI == null)
			{
				return;
			}
		}
		if (Profile.endUpgradeRecord.m_RecordMaps.Count <= 0)
		{
			return;
		}
		// The notice list is rebuilt from all pending records. The records are cleared afterwards,
		// so each finished upgrade is reported once.
		m_internalUI.EndUpgradeNotification.Clear();
		foreach (KeyValuePair<string, PlayerProfile.EndUpgradeRecord.EndUpgradeItem> recordMap in Profile.endUpgradeRecord.m_RecordMaps)
		{
			WarehouseEndUpgradeNotification item = new WarehouseEndUpgradeNotification
			{
				Icon = recordMap.Value.Icon,
				Name = recordMap.Key,
				RankRate = recordMap.Value.Rank.fromRate,
				RankRateTo = recordMap.Value.Rank.toRate,
				PropertyCount = recordMap.Value.PropertyList.Count
			};
			foreach (KeyValuePair<string, PlayerProfile.EndUpgradeRecord.EndUpgradeProperty> property in recordMap.Value.PropertyList)
			{
				WarehouseEndUpgradeNotificationProperty warehouseEndUpgradeNotificationProperty = new WarehouseEndUpgradeNotificationProperty();
				warehouseEndUpgradeNotificationProperty.Name = property.Value.locName;
				warehouseEndUpgradeNotificationProperty.From = property.Value.from.ToString();
				warehouseEndUpgradeNotificationProperty.To = property.Value.to;
				warehouseEndUpgradeNotificationProperty.FromRate = property.Value.fromRate;
				warehouseEndUpgradeNotificationProperty.ToRate = property.Value.toRate;
				item.PropertyList.Add(warehouseEndUpgradeNotificationProperty);
				// A percent sign is added only to the "from" value of luck properties; "to" is
				// used as the record stores it.
				if (property.Value.locName.ToLower() == "luck" || property.Value.locName.ToLower() == "lucky")
				{
					warehouseEndUpgradeNotificationProperty.From = string.Empty + property.Value.from + "%";
				}
			}
			m_internalUI.EndUpgradeNotification.Add(item);
		}
		Profile.endUpgradeRecord.m_RecordMaps.Clear();
		GameUIAPI.ShowWindow("Panel-UpgradeNotify", null, true, true);
		m_bShowEndUpgradeNotification = true;
		// Showing the notice is the action of weapon guide steps 7 and 10, which move to 8 and 11.
		if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 7))
		{
			GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 8);
		}
		else if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 10))
		{
			GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.UPGRADE_WEAPON, 11);
		}
	}
}
