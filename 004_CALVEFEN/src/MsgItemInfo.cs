using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// Item requests: use, buy and the property upgrades. Each reply is a Result for the same action.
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

	private enum MSG_ITEM_ACTION
	{
		MSG_ITEM_ACTION_USE = 1,            // 使用道具
		MSG_ITEM_ACTION_BUY = 2,            // 购买
		MSG_ITEM_ACTION_LEVELUP = 3,        // 属性升级
		MSG_ITEM_ACTION_MAX_LEVELUP = 4,    // 属性直接升满
		MSG_ITEM_ACTION_END_LEVELUP = 5,    // 立即完成升级
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_C2S_ITEM
	{
		public int nID;         // 道具ID(购买时为类型ID)
		public int nValue;      // 数量或属性序号
	}
}
