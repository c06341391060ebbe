using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// Items: the server's records of the held items, and the requests to use, buy and upgrade them,
/// each answered by the changed records and then a Result for the same action.
/// </summary>
public class MsgItemInfo : NetMsg
{
	/// <summary>
	/// True from SendUseItem until its reply, so no second use goes out meanwhile.
	/// </summary>
	public static bool IsSendingUseItem = false;
	/// <summary>
	/// Static and overwritten on each send, as in MsgAchievement; a null callback is stored too.
	/// </summary>
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_ITEMINFO;
	}

	public void SendUseItem(int id, int count, CallBack callback)
	{
		IsSendingUseItem = true;
		Send(MSG_ITEM_ACTION.MSG_ITEM_ACTION_USE, id, count, callback);
	}

	public void SendBuyItem(int typeId, int count, CallBack callback)
	{
		Send(MSG_ITEM_ACTION.MSG_ITEM_ACTION_BUY, typeId, count, callback);
	}

	public void SendLevelUpProperty(ItemBase item, int property, CallBack callback)
	{
		Send(MSG_ITEM_ACTION.MSG_ITEM_ACTION_LEVELUP, item.ID, property, callback);
	}

	public void SendMaxLevelUpProperty(ItemBase item, int property, CallBack callback)
	{
		Send(MSG_ITEM_ACTION.MSG_ITEM_ACTION_MAX_LEVELUP, item.ID, property, callback);
	}

	public void SendEndLevelUpProperty(ItemBase item, int property, CallBack callback)
	{
		Send(MSG_ITEM_ACTION.MSG_ITEM_ACTION_END_LEVELUP, item.ID, property, callback);
	}

	private void Send(MSG_ITEM_ACTION action, int id, int value, CallBack callback)
	{
		m_uAction = (int)action;
		MSG_C2S_ITEM c2sItem = new MSG_C2S_ITEM();
		c2sItem.nID = id;
		c2sItem.nValue = value;
		this.SendMessage<MSG_C2S_ITEM>(ref c2sItem);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		// The login's records and the server's later updates share one layout.
		if (data.usMsgAction == (int)MSG_ITEM_ACTION.MSG_ITEM_ACTION_QUERY || data.usMsgAction == (int)MSG_ITEM_ACTION.MSG_ITEM_ACTION_UPDATE_SRV)
		{
			UpdateItem(GetMessage<MSG_S2C_ITEM>(data));
			return;
		}
		Result result = GetMessage<Result>(data);
		if (data.usMsgAction == (int)MSG_ITEM_ACTION.MSG_ITEM_ACTION_USE)
		{
			IsSendingUseItem = false;
		}
		if (null != m_callback)
		{
			m_callback(result.result == 0);
		}
	}

	/// <summary>
	/// Upserts the held item with the server's id. A property whose level rose (or a rank reached)
	/// ends its upgrade: the item's OnEndUpgrade is called and the end goes into endUpgradeRecord.
	/// </summary>
	private static void UpdateItem(MSG_S2C_ITEM record)
	{
		PlayerProfile profile = GameApp.Instance.Profile;
		ItemBase item = profile.Items.FindItemByID(record.nID);
		bool known = item != null;
		if (!known)
		{
			item = GameApp.Instance.ItemTypeManager.GetItemType(record.nType).CreateItem(record.nCount);
			item.ID = record.nID;
			item.Rank = record.nRank;
			profile.Items.Add(item);
		}
		item.Count = record.nCount;
		PlayerProfile.EndUpgradeRecord.EndUpgradeItem ended = null;
		if (item.Rank != record.nRank)
		{
			ended = AddEndUpgrade(profile, item);
			item.Rank = record.nRank;
		}
		for (int i = 0; i < item.PropertyCount; i++)
		{
			Property property = item.GetProperty(i);
			if (known && record.nLevel[i] > property.level)
			{
				ended = ended ?? AddEndUpgrade(profile, item);
				ended.PropertyList[property.Config.Name] = new PlayerProfile.EndUpgradeRecord.EndUpgradeProperty
				{
					locName = property.Config.LocName,
					from = property.GetValue(),
					to = property.Config.GetValue(record.nLevel[i]),
					fromRate = (float)property.level / property.Config.LevelCount,
					toRate = (float)record.nLevel[i] / property.Config.LevelCount,
				};
			}
			property.level = record.nLevel[i];
			property.upgradeTime = TimeManager.Instance.ToServerTime(record.nUpgradeEnd[i]);
		}
		if (ended != null)
		{
			ended.Rank.toRate = item.Rank * 0.2f;
			if (item.OnEndUpgrade != null)
			{
				item.OnEndUpgrade(item);
			}
		}
	}

	private static PlayerProfile.EndUpgradeRecord.EndUpgradeItem AddEndUpgrade(PlayerProfile profile, ItemBase item)
	{
		PlayerProfile.EndUpgradeRecord.EndUpgradeItem ended;
		if (!profile.endUpgradeRecord.m_RecordMaps.TryGetValue(item.LocName, out ended))
		{
			ended = new PlayerProfile.EndUpgradeRecord.EndUpgradeItem { Icon = item.Image };
			ended.Rank.fromRate = item.Rank * 0.2f;
			profile.endUpgradeRecord.m_RecordMaps[item.LocName] = ended;
		}
		return ended;
	}

	private enum MSG_ITEM_ACTION
	{
		MSG_ITEM_ACTION_QUERY = 0,          // 查询(登录时)
		MSG_ITEM_ACTION_USE = 1,            // 使用道具
		MSG_ITEM_ACTION_BUY = 2,            // 购买
		MSG_ITEM_ACTION_LEVELUP = 3,        // 属性升级
		MSG_ITEM_ACTION_MAX_LEVELUP = 4,    // 属性直接升满
		MSG_ITEM_ACTION_END_LEVELUP = 5,    // 立即完成升级
		MSG_ITEM_ACTION_UPDATE_SRV = 6,     // 服务器修改
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_C2S_ITEM
	{
		public int nID;         // 道具ID(购买时为类型ID)
		public int nValue;      // 数量或属性序号
	}

	// 道具: 每个属性的等级和升级结束时间(服务器时间, 0 为没有升级)
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_ITEM
	{
		public int nID;
		public int nType;
		public int nCount;
		public int nRank;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] nLevel;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] nUpgradeEnd;
	}
}
