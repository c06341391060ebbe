// Stands in for the game server's player data: one player's record in memory, started from Player.xml beside the
// program, and the requests applied to it with the game's own shipped tables (004_CALVEFEN/Resources). Nothing is saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

/// <summary>
/// The player's record. Each request method applies one request and returns false, changing
/// nothing, when the record cannot pay it or does not hold what it names. Times are Unix seconds;
/// an upgrade end of 0 is none.
/// </summary>
public class PlayerRecord
{
	// As the game's CALVEFENConfig counts them: the money a coin is worth, the minutes of upgrade a coin skips.
	const int MoneyPerCoin = 100;
	const int CoolMinute = 10;

	public class Item
	{
		public int ID, Type, Count, Rank;
		public int[] Level = new int[4];
		public int[] End = new int[4];
	}

	/// <summary>
	/// A tower or zombie of the PVP base, by its place in the PVP config.
	/// </summary>
	public class Unit
	{
		public int Index, Level, End;
	}

	public class Achievement
	{
		public int Group, Detail, Process, Award;
	}

	public class Record
	{
		public int ID, Win, Level, Time, Reward, Taken;
		public string Name, Message;
	}

	public int ID, Level, Exp, Money, Coins, ForceGuideStep, TurretSlotCount;
	public int[] FuncGuideData = new int[3];
	/// <summary>
	/// The item type in each of the eight fight slots, 0 for an empty slot.
	/// </summary>
	public int[] FightSelect = new int[8];
	public string Name;
	public int BaseLevel, BaseEnd, OpenAreaNum, Ticket, TicketRecoverTimes, Rank, Score;
	public List<Item> Items = new List<Item>();
	public List<Achievement> Achievements = new List<Achievement>();
	public SortedDictionary<int, int> Stars = new SortedDictionary<int, int>();
	public List<Unit> Towers = new List<Unit>();
	public List<Unit> Zombies = new List<Unit>();
	public List<KeyValuePair<string, int>> RankList = new List<KeyValuePair<string, int>>();
	public List<Record> Records = new List<Record>();

	readonly string m_tables;

	public PlayerRecord(string file, string tables)
	{
		m_tables = tables;
		XmlElement player = Load(file);
		ID = Int(player, "ID");
		Name = player.GetAttribute("Name");
		Level = Int(player, "Level");
		Exp = Int(player, "Exp");
		Money = Int(player, "Money");
		Coins = Int(player, "Coins");
		ForceGuideStep = Int(player, "ForceGuideStep");
		TurretSlotCount = Int(player, "TurretSlotCount");
		BaseLevel = Int(player, "BaseLevel");
		OpenAreaNum = Int(player, "OpenAreaNum");
		Ticket = Int(player, "Ticket");
		TicketRecoverTimes = Int(player, "TicketRecoverTimes");
		Rank = Int(player, "Rank");
		Score = Int(player, "Score");
		string[] fightSelect = player.GetAttribute("FightSelect").Split(',', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < fightSelect.Length; i++)
		{
			FightSelect[i] = int.Parse(fightSelect[i]);
		}
		foreach (XmlElement item in player.GetElementsByTagName("Item"))
		{
			AddItem(Int(item, "Type"), Int(item, "Count"));
		}
		foreach (XmlElement rank in player.GetElementsByTagName("Rank"))
		{
			RankList.Add(new KeyValuePair<string, int>(rank.GetAttribute("Name"), Int(rank, "Score")));
		}
		foreach (XmlElement record in player.GetElementsByTagName("Record"))
		{
			Records.Add(new Record { ID = Records.Count + 1, Name = record.GetAttribute("Name"), Win = Int(record, "Win"), Level = Int(record, "Level"), Time = Int(record, "Time"), Reward = Int(record, "Reward"), Message = record.GetAttribute("Message") });
		}
		for (int i = 0; i < Table("AchievementData").ChildNodes.OfType<XmlElement>().Count(); i++)
		{
			Achievements.Add(new Achievement { Group = i });
		}
		Unlock();
	}

	public static int Now
	{
		get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}

	static XmlElement Load(string path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		return doc.DocumentElement;
	}

	static int Int(XmlElement element, string name)
	{
		string value = element.GetAttribute(name);
		return value.Length > 0 ? int.Parse(value) : 0;
	}

	XmlElement Table(string name)
	{
		return Load(Path.Combine(m_tables, name + ".xml"));
	}

	/// <summary>
	/// The element of a table whose attribute has this value, or null.
	/// </summary>
	XmlElement Find(string table, string attribute, string value)
	{
		return Table(table).ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.GetAttribute(attribute) == value);
	}

	/// <summary>
	/// Pays the money, coins replacing what is missing, and the coins, as the game's
	/// PlayerProfile.GetReplacePayCoin counts them.
	/// </summary>
	bool Pay(int money, int coins)
	{
		int needCoins = coins + Math.Max(0, (money - Money + MoneyPerCoin - 1) / MoneyPerCoin);
		if (needCoins > Coins)
		{
			return false;
		}
		Coins -= needCoins;
		Money = Math.Max(Money - money, 0);
		return true;
	}

	/// <summary>
	/// The coins that skip what is left of an upgrade ending at end.
	/// </summary>
	static int SpeedUpCoins(int end)
	{
		return Math.Max(0, (int)Math.Ceiling((end - Now) / 60.0 / CoolMinute));
	}

	Item AddItem(int type, int count)
	{
		Item item = Items.Find(i => i.Type == type);
		if (item == null)
		{
			item = new Item { ID = Items.Count + 1, Type = type };
			Items.Add(item);
		}
		item.Count += count;
		return item;
	}

	public Item Buy(int type, int count)
	{
		XmlElement goods = Find("StoreData", "Type", type.ToString());
		if (goods == null || count <= 0 || !Pay(Int(goods, "Money") * count, Int(goods, "Coins") * count))
		{
			return null;
		}
		// A weapon or prop that no fight slot holds takes the first free one, if any.
		int free = Array.IndexOf(FightSelect, 0);
		if ((goods.Name == "Weapon" || goods.Name == "Prop") && free >= 0 && Array.IndexOf(FightSelect, type) < 0)
		{
			FightSelect[free] = type;
		}
		return AddItem(type, count);
	}

	public Item Use(int id, int count)
	{
		Item item = Items.Find(i => i.ID == id);
		if (item == null || item.Count < count)
		{
			return null;
		}
		item.Count -= count;
		return item;
	}

	/// <summary>
	/// The properties of the item's current rank in the promotion table, or null.
	/// </summary>
	List<XmlElement> Properties(Item item)
	{
		XmlElement type = Table("ItemTypes").ChildNodes.OfType<XmlElement>().FirstOrDefault(e => Int(e, "ID") == item.Type);
		XmlElement promotion = type == null ? null : Find("PromotionTable", "Name", type.GetAttribute("Name"));
		XmlElement rank = promotion == null ? null : promotion.ChildNodes.OfType<XmlElement>().ElementAtOrDefault(item.Rank);
		return rank == null ? null : rank.ChildNodes.OfType<XmlElement>().ToList();
	}

	static int LevelCount(XmlElement property)
	{
		return property.GetAttribute("Values").Split(',').Length - 1;
	}

	/// <summary>
	/// The item and its property, when the item is held and the property can still rise.
	/// </summary>
	XmlElement Upgradable(Item item, int index)
	{
		List<XmlElement> properties = item == null ? null : Properties(item);
		if (properties == null || index < 0 || index >= properties.Count || item.Level[index] >= LevelCount(properties[index]))
		{
			return null;
		}
		return properties[index];
	}

	public Item LevelUp(int id, int index)
	{
		Item item = Items.Find(i => i.ID == id);
		XmlElement property = Upgradable(item, index);
		if (property == null || item.End[index] != 0 || !Pay(Int(property, "Money"), 0))
		{
			return null;
		}
		item.End[index] = Now + Int(property, "Time") * 60;
		return item;
	}

	/// <summary>
	/// Every level left at once: their money, and the coins that skip their time.
	/// </summary>
	public Item MaxLevelUp(int id, int index)
	{
		Item item = Items.Find(i => i.ID == id);
		XmlElement property = Upgradable(item, index);
		if (property == null)
		{
			return null;
		}
		int levels = LevelCount(property) - item.Level[index];
		int coins = (int)Math.Ceiling((double)Int(property, "Time") / CoolMinute) * levels;
		if (!Pay(Int(property, "Money") * levels, coins))
		{
			return null;
		}
		item.Level[index] += levels;
		item.End[index] = 0;
		NextRank(item);
		return item;
	}

	public Item EndLevelUp(int id, int index)
	{
		Item item = Items.Find(i => i.ID == id);
		if (Upgradable(item, index) == null || item.End[index] == 0 || !Pay(0, SpeedUpCoins(item.End[index])))
		{
			return null;
		}
		EndUpgrade(item, index);
		return item;
	}

	void EndUpgrade(Item item, int index)
	{
		item.Level[index]++;
		item.End[index] = 0;
		NextRank(item);
	}

	/// <summary>
	/// An item whose every property has reached the top of its rank climbs to the next rank, if any.
	/// </summary>
	void NextRank(Item item)
	{
		List<XmlElement> properties = Properties(item);
		if (properties.Select((p, i) => item.Level[i] >= LevelCount(p)).All(full => full))
		{
			item.Rank++;
			if (Properties(item) == null)
			{
				item.Rank--;
				return;
			}
			item.Level = new int[4];
		}
	}

	public Achievement SetProcess(int group, int detail, int process)
	{
		Achievement achievement = Achievements.Find(a => a.Group == group);
		if (achievement != null)
		{
			achievement.Detail = detail;
			achievement.Process = process;
		}
		return achievement;
	}

	public Achievement Award(int group, int detail)
	{
		Achievement achievement = Achievements.Find(a => a.Group == group);
		XmlElement groupData = Table("AchievementData").ChildNodes.OfType<XmlElement>().ElementAtOrDefault(group);
		XmlElement record = groupData == null ? null : groupData.ChildNodes.OfType<XmlElement>().ElementAtOrDefault(detail);
		if (achievement == null || record == null || achievement.Award != detail || achievement.Process < Int(record, "DestCount"))
		{
			return null;
		}
		Money += Int(record, "RewardMoney");
		Coins += Int(record, "RewardEMoney");
		achievement.Award++;
		return achievement;
	}

	/// <summary>
	/// A fight's end: the stars are kept at their best (each star once won stays), the money the
	/// fight earned is credited.
	/// </summary>
	public int EndFight(int level, int money, int stars)
	{
		int kept;
		Stars.TryGetValue(level, out kept);
		Stars[level] = kept | stars;
		Money += money;
		return Stars[level];
	}

	/// <summary>
	/// The reward of a wave-mode round, as the WaveLevelList's condition of that round gives it, or
	/// null when the round has none.
	/// </summary>
	public int[] RoundReward(int round)
	{
		XmlElement condition = Table("WaveLevelList").GetElementsByTagName("Condition").OfType<XmlElement>().FirstOrDefault(c => Int(c, "Round") == round);
		if (condition == null)
		{
			return null;
		}
		int[] reward = { round, Int(condition, "WaveTicket"), Int(condition, "LuckDrawTicket"), Int(condition, "Money"), Int(condition, "ItemType"), Int(condition, "Num") };
		Money += reward[3];
		if (reward[4] != 0)
		{
			AddItem(reward[4], reward[5]);
		}
		return reward;
	}

	public void Guide(int type, int step)
	{
		if (type == 0)
		{
			ForceGuideStep = step;
		}
		else if (type >= 1 && type <= 3)
		{
			FuncGuideData[type - 1] |= 1 << step;
		}
	}

	public Record TakeRecordReward(int id)
	{
		Record record = Records.Find(r => r.ID == id);
		if (record == null || record.Taken != 0)
		{
			return null;
		}
		record.Taken = 1;
		Money += record.Reward;
		return record;
	}

	/// <summary>
	/// Puts into the base, at level 1, every tower and zombie its level unlocks; returns those added.
	/// </summary>
	public List<Unit> Unlock()
	{
		List<Unit> added = new List<Unit>();
		List<XmlElement> config = Table("PVPConfig").ChildNodes.OfType<XmlElement>().ToList();
		foreach (string kind in new[] { "Tower", "Zombie" })
		{
			List<XmlElement> units = config.FindAll(e => e.Name == kind);
			List<Unit> list = kind == "Tower" ? Towers : Zombies;
			for (int i = 0; i < units.Count; i++)
			{
				if (Int(units[i], "NeedBaseLevel") <= BaseLevel && !list.Exists(u => u.Index == i))
				{
					Unit unit = new Unit { Index = i, Level = 1 };
					list.Add(unit);
					added.Add(unit);
				}
			}
		}
		return added;
	}

	/// <summary>
	/// The price and seconds of the upgrade from this level, as the game's PlayerProfile.PVPInfo prices
	/// a tower (money 100 a level) and a zombie (80 a level), each 600 seconds a level.
	/// </summary>
	public Unit UpgradeUnit(List<Unit> units, int index)
	{
		Unit unit = units.Find(u => u.Index == index);
		string kind = units == Towers ? "Tower" : "Zombie";
		XmlElement config = Table("PVPConfig").ChildNodes.OfType<XmlElement>().Where(e => e.Name == kind).ElementAtOrDefault(index);
		if (unit == null || unit.End != 0 || unit.Level >= Int(config, "MaxLevel") || !Pay((units == Towers ? 100 : 80) * unit.Level, 0))
		{
			return null;
		}
		unit.End = Now + 600 * unit.Level;
		return unit;
	}

	public Unit SpeedUpUnit(List<Unit> units, int index)
	{
		Unit unit = units.Find(u => u.Index == index);
		if (unit == null || unit.End == 0 || !Pay(0, SpeedUpCoins(unit.End)))
		{
			return null;
		}
		unit.Level++;
		unit.End = 0;
		return unit;
	}

	/// <summary>
	/// The opponent of a PVP fight: the first rank row's name other than the player's, or null.
	/// </summary>
	public string Rival()
	{
		return RankList.Select(row => row.Key).FirstOrDefault(name => name != Name);
	}

	/// <summary>
	/// Opens the next of the turret bar's five slots for the game's CALVEFENConfig.TurretSlotMoney.
	/// </summary>
	public bool UnlockTurretSlot()
	{
		if (TurretSlotCount >= 5 || !Pay(500, 0))
		{
			return false;
		}
		TurretSlotCount++;
		return true;
	}

	/// <summary>
	/// As the game's PVP page prices the base: 1000 money and an hour a level.
	/// </summary>
	public bool UpgradeBase()
	{
		if (BaseEnd != 0 || !Pay(1000 * BaseLevel, 0))
		{
			return false;
		}
		BaseEnd = Now + 3600 * BaseLevel;
		return true;
	}

	public bool SpeedUpBase()
	{
		if (BaseEnd == 0 || !Pay(0, SpeedUpCoins(BaseEnd)))
		{
			return false;
		}
		BaseLevel++;
		BaseEnd = 0;
		return true;
	}

	/// <summary>
	/// Ends every upgrade whose time has come: the items and units it raised go into the lists, and
	/// true comes back when the base rose.
	/// </summary>
	public bool EndDueUpgrades(List<Item> items, List<Unit> units)
	{
		int now = Now;
		foreach (Item item in Items)
		{
			for (int i = 0; i < 4; i++)
			{
				if (item.End[i] != 0 && item.End[i] <= now)
				{
					EndUpgrade(item, i);
					items.Add(item);
				}
			}
		}
		foreach (Unit unit in Towers.Concat(Zombies))
		{
			if (unit.End != 0 && unit.End <= now)
			{
				unit.Level++;
				unit.End = 0;
				units.Add(unit);
			}
		}
		if (BaseEnd == 0 || BaseEnd > now)
		{
			return false;
		}
		BaseLevel++;
		BaseEnd = 0;
		return true;
	}
}
