/*
 * Drives the PVP base page from the profile's pvpInfo and the PVP config, with towers and zombies
 * addressed by their position in the config lists. The detail and point handlers record the
 * current tower, zombie and point, and the Send and select methods act on whatever was recorded
 * last, so a Send with nothing loaded does nothing. Upgrades and speed-ups go to the server with
 * the config index, and their result callbacks refresh the lists and details. Ended upgrades that
 * the message handlers record in the profile become the end-upgrade notice, which is checked on
 * show, every frame while shown, and after a successful answer.
 */
using System;
using System.Collections.Generic;
using CALVEFEN;
using UnityEngine;

/// <summary>
/// The PVP base page: the base level and its upgrade, the defend weapons, the towers and zombies
/// with their upgrades and the points they stand on, the rank and record tabs, and the fights. The
/// server pays and times the upgrades; its records fill the profile's pvpInfo, rank list and records.
/// </summary>
public class PVPModeMenu : MenuPage
{
	public const int RANK_MAX_NUM = 10;
	public const int RECORD_MAX_NUM = 10;
	/// <summary>
	/// The tower choice list always gets this many rows reset; only rows with a config entry are
	/// filled.
	/// </summary>
	public const int TOWER_MAX_NUM = 6;
	public const int ZOMBIE_MAX_NUM = 6;
	/// <summary>
	/// The number of defend weapon slots shown; each slot asks pvpInfo for the weapon at its index.
	/// </summary>
	public const int WEAPON_SLOT_NUM = 4;

	private PVPModeContext m_internalUI;
	/// <summary>
	/// Set by LoadTowerDetail and cleared by Reset and OnCloseTower; while it is null, the tower
	/// Send methods and OnTowerUpgrade do nothing.
	/// </summary>
	private PVPTowerItem m_currentTower;
	/// <summary>
	/// Set by LoadZombieDetail and cleared only by Reset.
	/// </summary>
	private PVPZombieItem m_currentZombie;
	/// <summary>
	/// The map point being edited, found by area and position; it is null when no point matches,
	/// and the select and cancel handlers then return early.
	/// </summary>
	private PVPPointInfo m_currentPoint;
	/// <summary>
	/// The tower config index standing on each tower point.
	/// </summary>
	private Dictionary<PVPPointInfo, int> m_pointTowers = new Dictionary<PVPPointInfo, int>();

	private PVPConfig Config
	{
		get { return GameApp.Instance.PVPConfig; }
	}

	private PlayerProfile.PVPInfo Info
	{
		get { return Profile.pvpInfo; }
	}

	public override void Initialize(ViewModel viewModel)
	{
		base.Initialize(viewModel);
		DefaultLastPage = viewModel.GetMenu<MainMenu>();
		m_internalUI = viewModel.Context.pvpModeMenu;
	}

	/// <summary>
	/// Reset runs before the values are copied, so reopening the page drops the old selection.
	/// EndUpgrades runs last so its notice opens over the filled page.
	/// </summary>
	protected override void OnShow(bool show)
	{
		base.OnShow(show);
		m_internalUI.OnShow(show);
		if (show)
		{
			Reset();
			m_internalUI.BaseLevel = Info.BaseLevel;
			m_internalUI.Rank = Profile.PVPRank;
			m_internalUI.Ticket = Profile.PVPTicket.ToString();
			m_internalUI.TicketRecoverTimes = Profile.PVPTicketRecoverTimes.ToString();
			EndUpgrades();
		}
	}

	void Update()
	{
		// Upgrades the server ends while the page is open are announced at once.
		if (IsShow && (Info.EndedUpgrades.Count > 0 || Info.BaseUpgradeEnded))
		{
			EndUpgrades();
		}
	}

	/// <summary>
	/// Closes the tower and zombie windows and empties the rank and record tabs.
	/// </summary>
	public void Reset()
	{
		// Clearing the current items also makes a late upgrade answer do nothing after the page
		// has been reset.
		m_currentTower = null;
		m_currentZombie = null;
		m_currentPoint = null;
		m_internalUI.RankPanel.Reset();
		m_internalUI.RecordPanel.Reset();
		GameUIAPI.ShowWindow("Panel-PVPTower", null, false);
		GameUIAPI.ShowWindow("Panel-PVPZombie", null, false);
	}

	/// <summary>
	/// Asks the server for an opponent; the fight's prepare panel opens with the player it matched.
	/// </summary>
	public void OnBtnPrepareMenu()
	{
		new MsgPVPData().SendMatch(OnMatch);
	}

	private void OnMatch(bool result)
	{
		// On a failed match the page stays as it is.
		if (!result)
		{
			return;
		}
		Hide();
		PVPPrepareContext prepare = m_viewModel.Context.pvpPrepareMenu;
		prepare.Name = Profile.MatchRole.name;
		prepare.Level = Profile.MatchRole.level;
		GameUIAPI.ShowWindow("Panel-PVPPrepare", null, true);
	}

	/// <summary>
	/// Fights the matched player's base (pvpDefanderInfo).
	/// </summary>
	public void OnBtnStartFight()
	{
		Profile.gameMode = PlayerProfile.GameMode.PVPMode;
		GameApp.Instance.LoadLevel();
	}

	public void OnBtnClosePrepare()
	{
		GameUIAPI.ShowWindow("Panel-PVPPrepare", null, false);
		Show(LastPage);
	}

	/// <summary>
	/// Fights the player's own base.
	/// </summary>
	public void OnBtnChallengeYouself()
	{
		// The defender is set to the player's own pvpInfo, and the shown level to the player's,
		// before the level loads.
		Profile.pvpDefanderInfo = Info;
		Profile.MatchRole.level = Profile.Level;
		Profile.gameMode = PlayerProfile.GameMode.PVPMode;
		GameApp.Instance.LoadLevel();
	}

	#region base level
	private int BaseUpgradeMoney
	{
		// The cost grows with the current level: at level 3 the upgrade costs 3000 money and takes
		// 3 × 3600 = 10800 seconds, shown as 03:00:00.
		get { return 1000 * Info.BaseLevel; }
	}

	private int BaseUpgradeSeconds
	{
		get { return 3600 * Info.BaseLevel; }
	}

	public void OnBtnBaseLevelUp()
	{
		BaseLevelUpDetail detail = m_internalUI.BaseLevelUpDetail;
		detail.Reset();
		detail.Value = Info.BaseLevel.ToString();
		detail.WillValue = (Info.BaseLevel + 1).ToString();
		detail.Money = BaseUpgradeMoney;
		detail.Time = FormatTime(TimeSpan.FromSeconds(BaseUpgradeSeconds));
		// The replace-pay line shows the coins that stand in for the money the player lacks.
		detail.ReplacePayVisible = Profile.IsNeedCoinReplacePay(BaseUpgradeMoney);
		detail.ReplacePayCoin = Profile.GetReplacePayCoin(BaseUpgradeMoney);
		GameUIAPI.ShowWindow("Panel-PVPBaseLevelUp", null, true);
	}

	public void SendBaseLevelUp()
	{
		// Only one base upgrade can run at a time, because a set BaseUpgradeTime blocks the send.
		// The callback is null, so the result shows only through the profile's BaseUpgradeEnded
		// flag, which Update picks up. The window closes whether or not anything was sent.
		if (Info.BaseUpgradeTime == null && CanPayMoney(BaseUpgradeMoney))
		{
			new MsgPVPData().SendBaseUpgrade(null);
			Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_PVP_UPGRADE_BASE, Info.BaseLevel, m_internalUI.Rank);
		}
		GameUIAPI.ShowWindow("Panel-PVPBaseLevelUp", null, false);
	}

	public void OnBtnSpeedUp()
	{
		// Without a running upgrade there is nothing to speed up.
		if (Info.BaseUpgradeTime == null)
		{
			return;
		}
		BaseLevelUpDetail detail = m_internalUI.BaseLevelUpDetail;
		TimeSpan left = Info.BaseUpgradeTime.Value - TimeManager.Instance.GetServerNow();
		detail.RemainTime = FormatTime(left);
		detail.SpeedUpCoin = SpeedUpCoin(left);
		detail.SpeedUpVisible = true;
		GameUIAPI.ShowWindow("Panel-PVPBaseLevelUp", null, true);
	}

	public void SendBaseSpeedUp()
	{
		// The price is worked out again from the time at sending, so it can be lower than the
		// price the window showed.
		if (Info.BaseUpgradeTime != null && CanPayCoins(SpeedUpCoin(Info.BaseUpgradeTime.Value - TimeManager.Instance.GetServerNow())))
		{
			new MsgPVPData().SendBaseSpeedUp(null);
		}
		GameUIAPI.ShowWindow("Panel-PVPBaseLevelUp", null, false);
	}
	#endregion

	#region tabs
	public void OnBtnCheckWeapons()
	{
		// Empty slots are hidden. The inventory below is rebuilt from all of the profile's weapon
		// items on each call.
		for (int i = 0; i < WEAPON_SLOT_NUM; i++)
		{
			ItemInfo slot = m_internalUI.WeaponPanel.WeaponList.GetItem(i);
			ItemBase weapon = Info.GetDefendWeapon(i);
			slot.Visible = weapon != null;
			slot.Name = weapon != null ? weapon.LocName : string.Empty;
			slot.Icon = weapon != null ? weapon.Image : string.Empty;
		}
		m_internalUI.WeaponPanel.Inventory.Clear();
		foreach (WeaponItem weapon in Profile.Items.WeaponItems)
		{
			m_internalUI.WeaponPanel.Inventory.Add(new ItemInfo { Visible = true, Name = weapon.LocName, Icon = weapon.Image });
		}
	}

	public void OnBtnCheckTower()
	{
		FillTowers();
		GameUIAPI.ShowWindow("Panel-PVPTower", null, true);
	}

	public void OnBtnCheckZombies()
	{
		FillZombies();
		GameUIAPI.ShowWindow("Panel-PVPZombie", null, true);
	}

	public void OnBtnCheckRank()
	{
		PVPRankPanel panel = m_internalUI.RankPanel;
		panel.Reset();
		panel.Rank = m_internalUI.Rank;
		panel.Score = Profile.PVPScore;
		panel.Name = Profile.Name;
		// The panel's own row count limits the list, and rows past the end of Profile.RankList are
		// hidden.
		for (int i = 0; i < panel.RankList.Count; i++)
		{
			PVPRankInfo row = panel.RankList.GetItem(i);
			PlayerProfile.RankRecord rank = i < Profile.RankList.Count ? Profile.RankList[i] : null;
			row.Visible = rank != null;
			if (rank != null)
			{
				row.Name = rank.Name;
				row.Rank = rank.Rank;
				row.Score = rank.Score;
			}
		}
	}

	public void OnBtnCheckRecord()
	{
		m_internalUI.RecordPanel.Reset();
		// Fills as many rows as there are records or rows, whichever is fewer; a record with no
		// time shows an empty time.
		for (int i = 0; i < Profile.PVPRecords.Count && i < m_internalUI.RecordPanel.RecordList.Count; i++)
		{
			PlayerProfile.PVPRecord record = Profile.PVPRecords[i];
			PVPRecordInfo row = m_internalUI.RecordPanel.RecordList.GetItem(i);
			row.messageID = record.ID;
			row.Name = record.Name;
			row.Win = record.Win;
			row.Level = record.Level;
			row.Time = record.Time != null ? record.Time.Value.ToString("yyyy-MM-dd HH:mm") : string.Empty;
			row.Reward = record.Reward;
			row.Message = record.Message;
			row.Gated = record.Taken;
			row.Visible = true;
		}
	}

	public void OnBtnViewRecordMessage(string message)
	{
		MessageMenu.Show(message);
	}

	public void OnCloseTower()
	{
		// This clears only the tower selection and the point; m_currentZombie is kept.
		m_currentTower = null;
		m_currentPoint = null;
		GameUIAPI.ShowWindow("Panel-PVPTower", null, false);
	}

	private void FillTowers()
	{
		// Row i of the list is bound to config entry i. The info is null for a tower the player
		// does not own.
		for (int i = 0; i < Config.TowersConfig.Count; i++)
		{
			PVPTowerItem item = m_internalUI.TowerPanel.TowerList.GetItem(i);
			item.Reset();
			item.config = Config.TowersConfig[i];
			item.info = Info.GetTower(item.config.Name);
			item.UpdateUI();
		}
	}

	private void FillZombies()
	{
		for (int i = 0; i < Config.ZombiesConfig.Count; i++)
		{
			PVPZombieItem item = m_internalUI.ZombiePanel.ZombieList.GetItem(i);
			item.Reset();
			item.config = Config.ZombiesConfig[i];
			item.info = Info.GetZombie(item.config.Name);
			item.UpdateUI();
		}
	}
	#endregion

	#region upgrades
	/// <summary>
	/// OnTowerUpgrade calls this after FillTowers has rebound the row. MsgTowerInfo puts a new
	/// Tower object into the profile when the level changes, so the detail must take the row's
	/// refreshed info.
	/// </summary>
	public void LoadTowerDetail(PVPTowerItem item)
	{
		m_currentTower = item;
		TowerDetail detail = m_internalUI.TowerPanel.TowerDetail;
		detail.config = item.config;
		detail.info = item.info;
		detail.UpdateUI();
	}

	public void LoadZombieDetail(PVPZombieItem item)
	{
		m_currentZombie = item;
		ZombieDetail detail = m_internalUI.ZombiePanel.ZombieDetail;
		detail.config = item.config;
		detail.info = item.info;
		detail.UpdateUI();
	}

	public void OnBtnUpgradeTower()
	{
		TowerDetail detail = m_internalUI.TowerPanel.TowerDetail;
		// This prices with detail.Money, which the detail's UpdateUI sets, while SendUpgradeTower
		// checks info.Money.
		detail.ReplacePayVisible = Profile.IsNeedCoinReplacePay(detail.Money);
		detail.ReplacePayCoin = Profile.GetReplacePayCoin(detail.Money);
		GameUIAPI.ShowWindow("Panel-PVPTowerUpgrade", null, true);
	}

	public void OnBtnUpgradeZombie()
	{
		ZombieDetail detail = m_internalUI.ZombiePanel.ZombieDetail;
		detail.ReplacePayVisible = Profile.IsNeedCoinReplacePay(detail.Money);
		detail.ReplacePayCoin = Profile.GetReplacePayCoin(detail.Money);
		GameUIAPI.ShowWindow("Panel-PVPZombieUpgrade", null, true);
	}

	public void SendUpgradeTower()
	{
		// The confirm window closes first. The send needs a loaded tower that the player owns and
		// that is not upgrading. The config index is the same one MsgTowerInfo reads back as
		// nIndex.
		GameUIAPI.ShowWindow("Panel-PVPTowerUpgrade", null, false);
		PlayerProfile.PVPInfo.Tower info = m_currentTower != null ? m_currentTower.info : null;
		if (info != null && info.UpgradeTime == null && CanPayMoney(info.Money))
		{
			new MsgTowerInfo().SendUpgrade(Config.TowersConfig.IndexOf(m_currentTower.config), OnTowerUpgrade);
			Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_PVP_UPGRADE_TOWER, info.IDType, info.Level);
		}
	}

	public void SendUpgradeZombie()
	{
		GameUIAPI.ShowWindow("Panel-PVPZombieUpgrade", null, false);
		PlayerProfile.PVPInfo.Zombie info = m_currentZombie != null ? m_currentZombie.info : null;
		if (info != null && info.UpgradeTime == null && CanPayMoney(info.Money))
		{
			new MsgCorpseInfo().SendUpgrade(Config.ZombiesConfig.IndexOf(m_currentZombie.config), OnZombieUpgrade);
			Singleton<UmengEventStatistics>.Instance.EventCountOutBattle(UmengEventStatistics.EVENT_COUNT.E_PVP_UPGRADE_ZOMBIE, info.IDType, info.Level);
		}
	}

	public void SendSpeedUpTower()
	{
		// Unlike the upgrade, the speed-up needs a running upgrade and leaves no window to close.
		// The coin price is worked out at sending time.
		PlayerProfile.PVPInfo.Tower info = m_currentTower != null ? m_currentTower.info : null;
		if (info != null && info.UpgradeTime != null && CanPayCoins(SpeedUpCoin(info.UpgradeTime.Value - TimeManager.Instance.GetServerNow())))
		{
			new MsgTowerInfo().SendSpeedUp(Config.TowersConfig.IndexOf(m_currentTower.config), OnTowerUpgrade);
		}
	}

	public void SendSpeedUpZombie()
	{
		PlayerProfile.PVPInfo.Zombie info = m_currentZombie != null ? m_currentZombie.info : null;
		if (info != null && info.UpgradeTime != null && CanPayCoins(SpeedUpCoin(info.UpgradeTime.Value - TimeManager.Instance.GetServerNow())))
		{
			new MsgCorpseInfo().SendSpeedUp(Config.ZombiesConfig.IndexOf(m_currentZombie.config), OnZombieUpgrade);
		}
	}

	/// <summary>
	/// The server's answer to a tower upgrade or speed-up, after its records: the list and the
	/// detail show the tower the profile now holds.
	/// </summary>
	private void OnTowerUpgrade(bool result)
	{
		// The answer arrives after the server's records have updated the profile. EndUpgrades runs
		// first, so a tower finished by a speed-up is announced before the lists are refilled.
		if (result && m_currentTower != null)
		{
			EndUpgrades();
			FillTowers();
			LoadTowerDetail(m_currentTower);
		}
	}

	private void OnZombieUpgrade(bool result)
	{
		if (result && m_currentZombie != null)
		{
			EndUpgrades();
			FillZombies();
			LoadZombieDetail(m_currentZombie);
		}
	}

	public void OnBtnCloseEndUpgradeNotification()
	{
		// The notice list is emptied only here, so further ended upgrades are added to what it
		// already shows until the player closes it.
		m_internalUI.EndUpgradeNotification.Clear();
		GameUIAPI.ShowWindow("Panel-PVPEndUpgrade", null, false);
	}

	/// <summary>
	/// Lists every tower, zombie and the base whose upgrade the server has ended in the end-upgrade
	/// notice and shows it.
	/// </summary>
	private void EndUpgrades()
	{
		bool ended = false;
		// Walking the config rather than the dictionary lists the ended upgrades in config order,
		// towers before zombies. A name that no config entry carries is dropped by the Clear below
		// without a notice.
		foreach (PVPConfig.TowerConfig config in Config.TowersConfig)
		{
			int levelFrom;
			if (Info.EndedUpgrades.TryGetValue(config.Name, out levelFrom))
			{
				AddEndUpgrade(config.LocName, config.Icon, levelFrom);
				ended = true;
			}
		}
		foreach (PVPConfig.ZombieConfig config in Config.ZombiesConfig)
		{
			int levelFrom;
			if (Info.EndedUpgrades.TryGetValue(config.Name, out levelFrom))
			{
				AddEndUpgrade(config.LocName, config.Icon, levelFrom);
				ended = true;
			}
		}
		// The dictionary is cleared after both loops, so each ended upgrade is announced once.
		Info.EndedUpgrades.Clear();
		if (Info.BaseUpgradeEnded)
		{
			Info.BaseUpgradeEnded = false;
			m_internalUI.BaseLevel = Info.BaseLevel;
			PVPBaseEndUpgradeNotification notice = m_internalUI.BaseEndUpgradeNotification;
			notice.Reset();
			notice.Level = Info.BaseLevel;
			// Only the first tower, and below the first zombie, whose NeedBaseLevel equals the new
			// base level is named. A base reaching level 3 names a tower that needs level 3, and
			// not one that needs level 2.
			PVPConfig.TowerConfig newTower = Config.TowersConfig.Find(c => c.NeedBaseLevel == Info.BaseLevel);
			notice.HasNewTower = newTower != null;
			notice.Tower = newTower != null ? newTower.LocName : string.Empty;
			PVPConfig.ZombieConfig newZombie = Config.ZombiesConfig.Find(c => c.NeedBaseLevel == Info.BaseLevel);
			notice.HasNewZombie = newZombie != null;
			notice.Zombie = newZombie != null ? newZombie.LocName : string.Empty;
			ended = true;
		}
		if (ended)
		{
			GameUIAPI.ShowWindow("Panel-PVPEndUpgrade", null, true);
		}
	}

	private void AddEndUpgrade(string name, string icon, int levelFrom)
	{
		// EndedUpgrades holds the level before the upgrade, so an entry of 2 reads as 2 → 3.
		m_internalUI.EndUpgradeNotification.Add(new PVPEndUpgradeNotification { Name = name, Icon = icon, LevelFrom = levelFrom, LevelTo = levelFrom + 1 });
	}
	#endregion

	#region points
	/// <summary>
	/// Opens the tower choice for one tower point of the base map.
	/// </summary>
	public void OnBtnLoadSelectTower(int areaIndex, int pos)
	{
		m_currentPoint = FindPoint(m_internalUI.TowerPointList, areaIndex, pos);
		int standing;
		// With no matching point, or an empty one, standing is -1 and no choice is marked.
		if (m_currentPoint == null || !m_pointTowers.TryGetValue(m_currentPoint, out standing))
		{
			standing = -1;
		}
		// The point name is shown 1-based: area 0, position 2 reads "1-3".
		m_internalUI.TowerPanel.ConfigPointName = string.Format("{0}-{1}", areaIndex + 1, pos + 1);
		for (int i = 0; i < TOWER_MAX_NUM; i++)
		{
			PVPTowerInfo choice = m_internalUI.TowerPanel.SelectList.GetItem(i);
			choice.Reset();
			choice.ID = i;
			if (i < Config.TowersConfig.Count)
			{
				PVPConfig.TowerConfig config = Config.TowersConfig[i];
				PlayerProfile.PVPInfo.Tower tower = Info.GetTower(config.Name);
				choice.Name = config.LocName;
				choice.Icon = config.Icon;
				choice.Level = tower != null ? tower.Level : 0;
				// Towers lock only on the base level, so a tower the player does not own can still
				// be chosen, shown at level 0.
				choice.Lock = Info.BaseLevel < config.NeedBaseLevel;
				choice.IsSelected = i == standing;
			}
		}
		GameUIAPI.ShowWindow("Panel-PVPTower", null, true);
	}

	public void OnBtnSelectTower(int id)
	{
		PVPTowerInfo choice = m_internalUI.TowerPanel.SelectList.GetItem(id);
		if (m_currentPoint == null || choice == null || choice.Lock)
		{
			return;
		}
		// A point holds one tower, so choosing another moves the mark and overwrites the point's
		// entry in m_pointTowers.
		for (int i = 0; i < m_internalUI.TowerPanel.SelectList.Count; i++)
		{
			m_internalUI.TowerPanel.SelectList.GetItem(i).IsSelected = i == id;
		}
		m_pointTowers[m_currentPoint] = id;
		m_currentPoint.Icon = choice.Icon;
		m_currentPoint.Blank = false;
		m_currentPoint.Visible = true;
	}

	public void OnBtnCannelTower(int id)
	{
		int standing;
		// Only the tower standing on the point can be cancelled; any other id is ignored.
		if (m_currentPoint == null || !m_pointTowers.TryGetValue(m_currentPoint, out standing) || standing != id)
		{
			return;
		}
		m_internalUI.TowerPanel.SelectList.GetItem(id).IsSelected = false;
		m_pointTowers.Remove(m_currentPoint);
		m_currentPoint.Icon = string.Empty;
		m_currentPoint.Blank = true;
	}

	/// <summary>
	/// Opens the zombie choice for one zombie point: the zombies it sends are SelectedList, the
	/// zombies to add are SelectList.
	/// </summary>
	public void OnBtnLoadSelectZombie(int areaIndex, int pos)
	{
		m_currentPoint = FindPoint(m_internalUI.ZombiePointList, areaIndex, pos);
		m_internalUI.ZombiePanel.ConfigPointName = string.Format("{0}-{1}", areaIndex + 1, pos + 1);
		// The picks made for this point earlier are not kept; the list starts empty each time.
		// Zombies lock when the player does not own them or when the base level is too low.
		m_internalUI.ZombiePanel.SelectedList.Clear();
		for (int i = 0; i < ZOMBIE_MAX_NUM; i++)
		{
			PVPZombieInfo choice = m_internalUI.ZombiePanel.SelectList.GetItem(i);
			choice.Reset();
			choice.ID = i;
			choice.Index = -1;
			if (i < Config.ZombiesConfig.Count)
			{
				PVPConfig.ZombieConfig config = Config.ZombiesConfig[i];
				PlayerProfile.PVPInfo.Zombie zombie = Info.GetZombie(config.Name);
				choice.Name = config.LocName;
				choice.Icon = config.Icon;
				choice.Level = zombie != null ? zombie.Level : 0;
				choice.Lock = zombie == null || Info.BaseLevel < config.NeedBaseLevel;
			}
		}
		GameUIAPI.ShowWindow("Panel-PVPZombie", null, true);
	}

	public void OnBtnSelectZombie(int id)
	{
		PVPZombieInfo choice = m_internalUI.ZombiePanel.SelectList.GetItem(id);
		if (m_currentPoint == null || choice == null || choice.Lock)
		{
			return;
		}
		// The same zombie can be added again, each time as a new row with Num 1. The choice's
		// Index follows the latest row, and the point shows the latest icon.
		choice.IsSelected = true;
		choice.Index = m_internalUI.ZombiePanel.SelectedList.Count;
		m_internalUI.ZombiePanel.SelectedList.Add(new PVPZombieInfo { ID = id, Index = choice.Index, Name = choice.Name, Icon = choice.Icon, Level = choice.Level, Num = 1, IsSelected = true, Lock = false });
		m_currentPoint.Icon = choice.Icon;
		m_currentPoint.Blank = false;
		m_currentPoint.Visible = true;
	}

	/// <summary>
	/// Takes the zombie at index out of the point's SelectedList; the later ones move up one place.
	/// </summary>
	public void OnBtnCannelZombie(int index)
	{
		PVPZombieInfo selected = m_internalUI.ZombiePanel.SelectedList.GetItem(index);
		if (m_currentPoint == null || selected == null)
		{
			return;
		}
		m_internalUI.ZombiePanel.SelectedList.Remove(selected);
		PVPZombieInfo choice = m_internalUI.ZombiePanel.SelectList.GetItem(selected.ID);
		choice.IsSelected = false;
		choice.Index = -1;
		// The rows after the removed one are renumbered to their new places. For example, removing
		// index 1 from A, B, C moves C to index 1, and its choice's Index becomes 1.
		for (int i = index; i < m_internalUI.ZombiePanel.SelectedList.Count; i++)
		{
			PVPZombieInfo moved = m_internalUI.ZombiePanel.SelectedList.GetItem(i);
			moved.Index = i;
			PVPZombieInfo movedChoice = m_internalUI.ZombiePanel.SelectList.GetItem(moved.ID);
			movedChoice.IsSelected = true;
			movedChoice.Index = i;
		}
		// The point shows the first remaining zombie, or turns blank when none are left.
		PVPZombieInfo first = m_internalUI.ZombiePanel.SelectedList.GetItem(0);
		m_currentPoint.Icon = first != null ? first.Icon : string.Empty;
		m_currentPoint.Blank = first == null;
	}

	private static PVPPointInfo FindPoint(EZData.Collection<PVPPointInfo> points, int areaIndex, int pos)
	{
		// This is a linear search that returns the first point with both the area and the
		// position, or null if none has them.
		for (int i = 0; i < points.Count; i++)
		{
			PVPPointInfo point = points.GetItem(i);
			if (point.areaIndex == areaIndex && point.Pos == pos)
			{
				return point;
			}
		}
		return null;
	}
	#endregion

	#region payment
	/// <summary>
	/// Whether the player can pay the money, coins replacing what is missing; shows the not-enough
	/// notice when the coins do not reach.
	/// </summary>
	private bool CanPayMoney(int money)
	{
		// Money is checked only through the coin price GetReplacePayCoin gives for the sum, and
		// CanPay is then asked with zero money.
		return CanPayCoins(Profile.GetReplacePayCoin(money));
	}

	private bool CanPayCoins(int coins)
	{
		if (!Profile.CanPay(0, coins))
		{
			GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true);
			return false;
		}
		return true;
	}

	/// <summary>
	/// One coin per started CoolMinute block left, as the tower and zombie details price it.
	/// </summary>
	private static int SpeedUpCoin(TimeSpan left)
	{
		// Part blocks round up and a time already past costs 0. For example, with a CoolMinute of
		// 10, 25 minutes left costs ceil(2.5) = 3 coins.
		return Mathf.Max(Mathf.CeilToInt((float)left.TotalMinutes / CALVEFENConfig.CoolMinute), 0);
	}

	private static string FormatTime(TimeSpan span)
	{
		// Whole days are added into the hours: 1 day, 1 hour, 1 minute and 1 second shows as
		// 25:01:01.
		return string.Format("{0:00}:{1:00}:{2:00}", span.Hours + span.Days * 24, span.Minutes, span.Seconds);
	}
	#endregion
}
