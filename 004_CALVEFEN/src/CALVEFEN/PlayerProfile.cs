using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVEFEN
{
	/// <summary>
	/// What the game knows about the player: level, money, items, level and achievement records,
	/// and the PVP and wave-mode state. The server's messages fill it; the configs it reads records
	/// against are handed to it on creation.
	/// </summary>
	public class PlayerProfile
	{
		public enum GameMode
		{
			Normal,
			PVPMode,
			X_Mode
		}

		/// <summary>
		/// The PVP defend slots, in the order of GetDefendWeapon's index.
		/// </summary>
		public enum Slot
		{
			Primary1,
			Primary2,
			Secondary,
			Heavy
		}

		/// <summary>
		/// The player's progress in one achievement group. RewardIndex is the next reward to take,
		/// so the group is completed once every record's reward is taken.
		/// </summary>
		public class AchievementInfo
		{
			internal AchievementData m_data;
			public int GroupIndex;
			public int DetaiIndex;
			public int CurrentValue;
			public int RewardIndex;

			public AchievementData.Group GroupConfig
			{
				get { return m_data.ListGroup[GroupIndex]; }
			}

			public bool IsCompleted
			{
				get { return RewardIndex >= GroupConfig.RecordList.Count; }
			}

			/// <summary>
			/// The record of the next reward; the last record once the group is completed.
			/// </summary>
			public AchievementRecord CurrentRewardConfig
			{
				get { return GroupConfig.RecordList[Math.Min(RewardIndex, GroupConfig.RecordList.Count - 1)]; }
			}

			public bool CanGetReward
			{
				get { return !IsCompleted && CurrentValue >= CurrentRewardConfig.DestCount; }
			}

			/// <summary>
			/// Takes the new value and sends it to the server, whose update reply sets it again.
			/// </summary>
			public void SendValue(int value)
			{
				CurrentValue = value;
				new MsgAchievement().SendUpdate(GroupIndex, DetaiIndex, value, null);
			}
		}

		/// <summary>
		/// The profile's achievement infos; an info added here reads its group from the profile's
		/// achievement data.
		/// </summary>
		public class AchievementList : List<AchievementInfo>
		{
			private AchievementData m_data;

			public AchievementList(AchievementData data)
			{
				m_data = data;
			}

			public new void Add(AchievementInfo info)
			{
				info.m_data = m_data;
				base.Add(info);
			}
		}

		/// <summary>
		/// The stars won in one level. Bit i of StarFlag is the level's star row i (Level.FromStarFlag).
		/// </summary>
		public class LevelRecord
		{
			public int StarFlag;

			public int StarsGet
			{
				get
				{
					int stars = 0;
					for (int flag = StarFlag; flag != 0; flag &= flag - 1)
					{
						stars++;
					}
					return stars;
				}
			}

			public bool IsGainStar(int index)
			{
				return (StarFlag & (1 << index)) != 0;
			}
		}

		/// <summary>
		/// The records of one chapter's levels; a level not played yet has an empty record.
		/// </summary>
		public class ChapterRecord
		{
			private Dictionary<int, LevelRecord> m_records = new Dictionary<int, LevelRecord>();

			public ChapterRecord(LevelList.Chapter config)
			{
				Config = config;
			}

			public LevelList.Chapter Config { get; private set; }

			public LevelRecord GetRecord(int levelId)
			{
				LevelRecord record;
				if (!m_records.TryGetValue(levelId, out record))
				{
					record = new LevelRecord();
					m_records.Add(levelId, record);
				}
				return record;
			}
		}

		/// <summary>
		/// What the server gave for finishing a wave-mode round.
		/// </summary>
		public class WaveReward
		{
			public int waveTicket;
			public int luckDrawTicket;
			public int money;
			public int itemType;
			public int num;
		}

		/// <summary>
		/// A PVP base: the player's own (pvpInfo) or the matched defender's (pvpDefanderInfo).
		/// </summary>
		public class PVPInfo
		{
			/// <summary>
			/// A base tower at its level; IDType is its place in the PVP config's towers. Money and
			/// Time (seconds) are the price and duration of the upgrade to the next level.
			/// </summary>
			public class Tower
			{
				public int IDType;
				public int Level;
				public int HP;
				public int Attack;
				public float AttackRate;
				public int Money;
				public int Time;
				/// <summary>
				/// When the running upgrade ends (server time); null while none runs.
				/// </summary>
				public DateTime? UpgradeTime;

				public Tower(int idType, int level)
				{
					IDType = idType;
					Level = level;
					HP = 500 + 100 * level;
					Attack = 50 + 10 * level;
					AttackRate = 1f + 0.1f * level;
					Money = 100 * level;
					Time = 600 * level;
				}
			}

			/// <summary>
			/// A zombie the base sends, at its level; IDType is its place in the PVP config's zombies.
			/// Priced like a tower.
			/// </summary>
			public class Zombie
			{
				public int IDType;
				public int Level;
				public int HP;
				public int Attack;
				public int NeedEnergy;
				public int Money;
				public int Time;
				public DateTime? UpgradeTime;

				public Zombie(int idType, int level)
				{
					IDType = idType;
					Level = level;
					HP = 200 + 50 * level;
					Attack = 20 + 5 * level;
					NeedEnergy = 10 + 2 * level;
					Money = 80 * level;
					Time = 600 * level;
				}
			}

			public int BaseLevel;
			/// <summary>
			/// How many areas of the base map are open.
			/// </summary>
			public int OpenAreaNum;
			/// <summary>
			/// The defend slots bought.
			/// </summary>
			public List<Slot> OpenSlots = new List<Slot>();
			public ItemBase[] DefendWeapons = new ItemBase[4];
			/// <summary>
			/// The base's zombies by prefab name.
			/// </summary>
			public Dictionary<string, Zombie> Zombies = new Dictionary<string, Zombie>();
			/// <summary>
			/// The base's towers by prefab name.
			/// </summary>
			public Dictionary<string, Tower> Towers = new Dictionary<string, Tower>();
			/// <summary>
			/// When the running base upgrade ends; null while none runs.
			/// </summary>
			public DateTime? BaseUpgradeTime;
			/// <summary>
			/// Upgrades the server has ended and the PVP page has not yet announced: the towers and
			/// zombies by name, each with the level it left, and whether the base rose.
			/// </summary>
			public Dictionary<string, int> EndedUpgrades = new Dictionary<string, int>();
			public bool BaseUpgradeEnded;

			/// <summary>
			/// A slot is locked until it is bought, and while the base level is below the level
			/// it needs.
			/// </summary>
			public bool IsDefendLockedSlot(Slot slot, int level)
			{
				return BaseLevel < level || !OpenSlots.Contains(slot);
			}

			public ItemBase GetDefendWeapon(int index)
			{
				return DefendWeapons[index];
			}

			/// <summary>
			/// Null when the base has no zombie of this prefab.
			/// </summary>
			public Zombie GetZombie(string name)
			{
				Zombie zombie;
				Zombies.TryGetValue(name, out zombie);
				return zombie;
			}

			/// <summary>
			/// Null when the base has no tower of this prefab.
			/// </summary>
			public Tower GetTower(string name)
			{
				Tower tower;
				Towers.TryGetValue(name, out tower);
				return tower;
			}
		}

		/// <summary>
		/// The player met in PVP.
		/// </summary>
		public class MatchRoleInfo
		{
			public int level;
			public string name;
		}

		/// <summary>
		/// One row of the PVP rank list.
		/// </summary>
		public class RankRecord
		{
			public int Rank;
			public int Score;
			public string Name;
		}

		/// <summary>
		/// A fight against the player's base, with the message the attacker left and the reward
		/// it brings.
		/// </summary>
		public class PVPRecord
		{
			public int ID;
			public string Name;
			public bool Win;
			public int Level;
			public DateTime? Time;
			public int Reward;
			public bool Taken;
			public string Message;
		}

		/// <summary>
		/// Upgrades that ended and are not yet announced, by item name.
		/// </summary>
		public class EndUpgradeRecord
		{
			public class EndUpgradeProperty
			{
				public string locName;
				public float from;
				public float to;
				public float fromRate;
				public float toRate;
			}

			public class EndUpgradeItem
			{
				public string Icon;
				/// <summary>
				/// The item's star fill before and after.
				/// </summary>
				public EndUpgradeProperty Rank = new EndUpgradeProperty();
				public Dictionary<string, EndUpgradeProperty> PropertyList = new Dictionary<string, EndUpgradeProperty>();
			}

			public Dictionary<string, EndUpgradeItem> m_RecordMaps = new Dictionary<string, EndUpgradeItem>();
		}

		/// <summary>
		/// The items the player holds.
		/// </summary>
		public class ItemCollection
		{
			private List<ItemBase> m_items = new List<ItemBase>();

			public void Add(ItemBase item)
			{
				m_items.Add(item);
			}

			public IEnumerable<ItemBase> All
			{
				get { return m_items; }
			}

			public IEnumerable<WeaponItem> WeaponItems
			{
				get { return m_items.OfType<WeaponItem>(); }
			}

			public IEnumerable<TurretItem> TurretItems
			{
				get { return m_items.OfType<TurretItem>(); }
			}

			public IEnumerable<PropItem> PropItems
			{
				get { return m_items.OfType<PropItem>(); }
			}

			public IEnumerable<CardItem> CardItems
			{
				get { return m_items.OfType<CardItem>(); }
			}

			/// <summary>
			/// The held item of this type name, or null.
			/// </summary>
			public ItemBase Find(string name)
			{
				return m_items.Find(i => i.Name == name);
			}

			/// <summary>
			/// The held item with this server id, or null.
			/// </summary>
			public ItemBase FindItemByID(int id)
			{
				return m_items.Find(i => i.ID == id);
			}

			public ItemBase FindItemByTypeID(int typeId)
			{
				return m_items.Find(i => i.TypeID == typeId);
			}

			public bool Has(string name)
			{
				return Find(name) != null;
			}

			public CardItem FindCardByCategory(CardItemType.CardCategory category)
			{
				return CardItems.FirstOrDefault(c => c.Category == category);
			}
		}

		private LevelList m_levels;
		private WaveLevelList m_waveLevels;
		private List<ChapterRecord> m_chapters = new List<ChapterRecord>();
		private HashSet<string> m_monsterLds = new HashSet<string>();

		public int ID;
		public string Name;
		public int Level;
		public int Exp;
		public int Money;
		public int Coins;
		public GameMode gameMode;
		public int currentLevelId;
		public int CurrentWaveID;
		/// <summary>
		/// The last wave-mode round finished.
		/// </summary>
		public int CurrentWaveProcess;
		/// <summary>
		/// The guide steps the server keeps; -1 until it has sent them.
		/// </summary>
		public int ForceGuideStep = -1;
		public int FuncGuideData1 = -1;
		public int FuncGuideData2 = -1;
		public int FuncGuideData3 = -1;
		public bool NewGuide;
		public bool MissionGuide;
		public bool PayCheck;
		public bool IsBuyInGame;
		public bool OpenGyro;
		public float GyroValue;
		/// <summary>
		/// The main-menu panels the player has opened.
		/// </summary>
		public List<string> OpenPanels = new List<string>();
		/// <summary>
		/// The game modes whose tip the player has been shown.
		/// </summary>
		public ModeTutorialSaveData ModeTutorials = new ModeTutorialSaveData();
		/// <summary>
		/// The turret type id in each turret bar slot, 0 for an empty slot.
		/// </summary>
		public int[] TurretSelect = new int[5];
		/// <summary>
		/// How many turret bar slots are open, from the first; the others are locked until bought.
		/// </summary>
		public int TurretSlotCount = 1;
		/// <summary>
		/// The item type id in each of the 8 fight slots, 0 for an empty slot.
		/// </summary>
		public int[] FightSelect = new int[8];
		public ItemCollection Items = new ItemCollection();
		public AchievementList Achievement;
		public Dictionary<int, WaveReward> WaveRewards = new Dictionary<int, WaveReward>();
		public PVPInfo pvpInfo = new PVPInfo();
		/// <summary>
		/// The player's PVP rank and score, the tickets a fight takes and how many more times they
		/// can be recovered.
		/// </summary>
		public int PVPRank;
		public int PVPScore;
		public int PVPTicket;
		public int PVPTicketRecoverTimes;
		/// <summary>
		/// The rank list, in rank order.
		/// </summary>
		public List<RankRecord> RankList = new List<RankRecord>();
		public List<PVPRecord> PVPRecords = new List<PVPRecord>();
		public PVPInfo pvpDefanderInfo = new PVPInfo();
		public MatchRoleInfo MatchRole = new MatchRoleInfo();
		public EndUpgradeRecord endUpgradeRecord = new EndUpgradeRecord();

		public PlayerProfile(LevelList levels, AchievementData achievements, WaveLevelList waveLevels)
		{
			m_levels = levels;
			m_waveLevels = waveLevels;
			Achievement = new AchievementList(achievements);
			foreach (LevelList.Chapter chapter in levels.Chapters)
			{
				m_chapters.Add(new ChapterRecord(chapter));
			}
		}

		/// <summary>
		/// The level being played (currentLevelId), or null.
		/// </summary>
		public LevelList.Level CurrentLevelConfig
		{
			get { return m_levels.FindLevel(currentLevelId); }
		}

		/// <summary>
		/// The records of the chapter holding the current level, or null.
		/// </summary>
		public ChapterRecord CurrentChapter
		{
			get
			{
				LevelList.Level level = CurrentLevelConfig;
				return m_chapters.Find(c => c.Config.Levels.Contains(level));
			}
		}

		/// <summary>
		/// The record of a level of any chapter, or null for a level no chapter holds.
		/// </summary>
		public LevelRecord GetLevelRecord(int levelId)
		{
			ChapterRecord chapter = m_chapters.Find(c => c.Config.Levels.Exists(l => l.ID == levelId));
			return chapter != null ? chapter.GetRecord(levelId) : null;
		}

		public WaveLevelList.WaveLevel CurrentWaveInfo
		{
			get { return m_waveLevels.Levels.Find(l => l.ID == CurrentWaveID); }
		}

		/// <summary>
		/// The reward of this round, or null when the server gave none.
		/// </summary>
		public WaveReward GetCurrentWaveReward(int round)
		{
			WaveReward reward;
			WaveRewards.TryGetValue(round, out reward);
			return reward;
		}

		/// <summary>
		/// Null for a group the server has not sent.
		/// </summary>
		public AchievementInfo GetAchievementInfoByGourpIndex(int index)
		{
			return Achievement.Find(a => a.GroupIndex == index);
		}

		public int GetTurretSelect(int index)
		{
			return TurretSelect[index];
		}

		public ItemBase GetSelectFightItem(int index)
		{
			return Items.FindItemByTypeID(FightSelect[index]);
		}

		/// <summary>
		/// Whether this monster introduction was shown.
		/// </summary>
		public bool HasMonsterLd(string key)
		{
			return m_monsterLds.Contains(key);
		}

		public void AddMonsterLd(string key)
		{
			m_monsterLds.Add(key);
		}

		/// <summary>
		/// True when the player holds the coins, and the money or, for the money missing, the
		/// coins that replace it.
		/// </summary>
		public bool CanPay(int money, int coins)
		{
			return GetReplacePayCoin(money, coins) <= Coins;
		}

		public bool IsNeedCoinReplacePay(int money, int coins = 0)
		{
			return money > Money;
		}

		/// <summary>
		/// The coins a payment takes: its own coins and those replacing the money missing.
		/// </summary>
		public int GetReplacePayCoin(int money, int coins = 0)
		{
			return coins + GetNeedCoin(money);
		}

		/// <summary>
		/// The money left after paying; 0 when coins replace what is missing.
		/// </summary>
		public int GetReMainMoney(int money)
		{
			return Math.Max(Money - money, 0);
		}

		/// <summary>
		/// The fewest coins whose worth (CALVEFENConfig.ToMoney) covers the money missing.
		/// </summary>
		public int GetNeedCoin(int money)
		{
			int missing = money - Money;
			if (missing <= 0)
			{
				return 0;
			}
			int coinWorth = CALVEFENConfig.ToMoney(1);
			return (missing + coinWorth - 1) / coinWorth;
		}
	}
}
