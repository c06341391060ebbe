using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// PVP records (the leave-words channel): the server's records of the fights against the player's
/// base, taking a record's reward, and the server's notice of a rank reward, which the main menu
/// pops up.
/// </summary>
public class MsgPVPRecord : NetMsg
{
	/// <summary>
	/// Set by the server's rank-reward notice; ViewModel.PopMenu clears it when it shows the menu.
	/// </summary>
	public static bool ShowRankRewardMenu = false;
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_LEAVEWORDS;
	}

	public void SendTakeRecordReward(int messageId, CallBack callback)
	{
		m_uAction = (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_TAKE_REWARD;
		this.SendMessage<int>(ref messageId);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_TAKE_REWARD)
		{
			Result result = GetMessage<Result>(data);
			if (null != m_callback)
			{
				m_callback(result.result == 0);
			}
		}
		else if (data.usMsgAction == (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_QUERY || data.usMsgAction == (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_UPDATE_SRV)
		{
			MSG_S2C_RECORD record = GetMessage<MSG_S2C_RECORD>(data);
			PlayerProfile profile = GameApp.Instance.Profile;
			PlayerProfile.PVPRecord row = profile.PVPRecords.Find(r => r.ID == record.nID);
			if (row == null)
			{
				row = new PlayerProfile.PVPRecord { ID = record.nID };
				profile.PVPRecords.Add(row);
			}
			row.Name = record.szName;
			row.Win = record.nWin != 0;
			row.Level = record.nLevel;
			row.Time = TimeManager.Instance.ToServerTime(record.nTime);
			row.Reward = record.nReward;
			row.Taken = record.nTaken != 0;
			row.Message = record.szMessage;
		}
		else if (data.usMsgAction == (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_RANK_REWARD)
		{
			ShowRankRewardMenu = true;
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_PVPRECORD_ACTION
	{
		MSG_PVPRECORD_ACTION_QUERY = 0,         // 查询(登录时)
		MSG_PVPRECORD_ACTION_TAKE_REWARD = 1,   // 领取记录奖励
		MSG_PVPRECORD_ACTION_RANK_REWARD = 2,   // 服务器下发排名奖励
		MSG_PVPRECORD_ACTION_UPDATE_SRV = 3,    // 服务器修改
	};

	// 战斗记录: 攻击者, 胜负(1 为攻击者胜), 等级, 时间(服务器时间), 奖励, 是否已领取, 留言
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_RECORD
	{
		public int nID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string szName;
		public int nWin;
		public int nLevel;
		public int nTime;
		public int nReward;
		public int nTaken;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string szMessage;
	}
}
