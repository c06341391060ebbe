using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// The player's PVP base and tickets: the server's record fills the profile; the base's upgrade and
/// speed-up requests are answered by the changed records and then a Result for the same action. The
/// match request is answered by the matched player's record (MatchRole and the base pvpDefanderInfo),
/// that base's zombies (MsgCorpseInfo) and then the Result.
/// </summary>
public class MsgPVPData : NetMsg
{
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_PVPDATA;
	}

	public void SendBaseUpgrade(CallBack callback)
	{
		Send(MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_BASE_UPGRADE_CLT, callback);
	}

	public void SendBaseSpeedUp(CallBack callback)
	{
		Send(MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_BASE_SPEEDUP_CLT, callback);
	}

	public void SendMatch(CallBack callback)
	{
		Send(MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_MATCH_CLT, callback);
	}

	private void Send(MSG_PVPDATA_ACTION action, CallBack callback)
	{
		m_uAction = (int)action;
		SendMessage(new byte[0]);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_QUERY || data.usMsgAction == (int)MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_UPDATE_SRV)
		{
			MSG_S2C_PVPDATA record = GetMessage<MSG_S2C_PVPDATA>(data);
			PlayerProfile profile = GameApp.Instance.Profile;
			// A base level risen is an upgrade ended, which the PVP page announces.
			if (profile.pvpInfo.BaseLevel > 0 && record.nBaseLevel > profile.pvpInfo.BaseLevel)
			{
				profile.pvpInfo.BaseUpgradeEnded = true;
			}
			profile.pvpInfo.BaseLevel = record.nBaseLevel;
			profile.pvpInfo.BaseUpgradeTime = TimeManager.Instance.ToServerTime(record.nBaseUpgradeEnd);
			profile.pvpInfo.OpenAreaNum = record.nOpenAreaNum;
			profile.PVPTicket = record.nTicket;
			profile.PVPTicketRecoverTimes = record.nTicketRecoverTimes;
		}
		else if (data.usMsgAction == (int)MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_MATCH_SRV)
		{
			MSG_S2C_MATCH record = GetMessage<MSG_S2C_MATCH>(data);
			PlayerProfile profile = GameApp.Instance.Profile;
			profile.MatchRole.name = record.szName;
			profile.MatchRole.level = record.nLevel;
			profile.pvpDefanderInfo = new PlayerProfile.PVPInfo { BaseLevel = record.nBaseLevel, OpenAreaNum = record.nOpenAreaNum };
		}
		else if (data.usMsgAction == (int)MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_BASE_UPGRADE_CLT || data.usMsgAction == (int)MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_BASE_SPEEDUP_CLT || data.usMsgAction == (int)MSG_PVPDATA_ACTION.MSG_PVPDATA_ACTION_MATCH_CLT)
		{
			Result result = GetMessage<Result>(data);
			if (null != m_callback)
			{
				m_callback(result.result == 0);
			}
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_PVPDATA_ACTION
	{
		MSG_PVPDATA_ACTION_QUERY = 0,               // 查询(登录时)
		MSG_PVPDATA_ACTION_UPDATE_SRV = 1,          // 服务器修改
		MSG_PVPDATA_ACTION_BASE_UPGRADE_CLT = 2,    // 基地升级
		MSG_PVPDATA_ACTION_BASE_SPEEDUP_CLT = 3,    // 基地立即完成升级
		MSG_PVPDATA_ACTION_MATCH_CLT = 4,           // 匹配对手
		MSG_PVPDATA_ACTION_MATCH_SRV = 5,           // 对手的基地
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_PVPDATA
	{
		public int nBaseLevel;
		public int nBaseUpgradeEnd;         // 服务器时间, 0 为没有升级
		public int nOpenAreaNum;
		public int nTicket;
		public int nTicketRecoverTimes;
	}

	// 对手: 名字, 等级, 基地等级, 开放区域数
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_MATCH
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string szName;
		public int nLevel;
		public int nBaseLevel;
		public int nOpenAreaNum;
	}
}
