using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// The player's role: the server's record (sent at login and whenever it changes) is written into
/// the profile; the client reports the guide steps.
/// </summary>
public class MsgRoleInfo : NetMsg
{
	/// <summary>
	/// Static and overwritten on each send, as in MsgAchievement.
	/// </summary>
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_ROLEINFO;
	}

	/// <summary>
	/// Reports a guide step: type 0 is the force step, types 1-3 the function-guide words. The server
	/// answers with its updated role record.
	/// </summary>
	public void SendGuideCommon(int type, int step)
	{
		m_uAction = (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_GUIDE;
		MSG_C2S_GUIDE c2sGuide = new MSG_C2S_GUIDE();
		c2sGuide.nType = type;
		c2sGuide.nStep = step;
		this.SendMessage<MSG_C2S_GUIDE>(ref c2sGuide);
	}

	/// <summary>
	/// Asks to open the next slot of the turret bar; the server answers with its role record, then a
	/// Result.
	/// </summary>
	public void SendUnlockTurretSlot(CallBack callback)
	{
		m_uAction = (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_UNLOCK_SLOT;
		int slot = GameApp.Instance.Profile.TurretSlotCount;
		this.SendMessage<int>(ref slot);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		// The login's record and the server's later updates share one layout.
		if (data.usMsgAction == (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_QUERY || data.usMsgAction == (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_UPDATE_SRV)
		{
			MSG_S2C_ROLE role = GetMessage<MSG_S2C_ROLE>(data);
			PlayerProfile profile = GameApp.Instance.Profile;
			TimeManager.Instance.SetServerNow(role.nServerTime);
			profile.ID = role.nID;
			profile.Name = role.szName;
			// A rise of the signed-in player's level (the login's own record doesn't count) opens the tips
			// page, which compares the record with the profile it is about to replace.
			if (GameApp.Instance.UserLogin && role.nLevel > profile.Level && ViewModel.Instance != null)
			{
				ViewModel.Instance.GetMenu<GTipsMenu>().InitTips(role.nLevel, role.nExp, role.nMoney, role.nCoins);
			}
			profile.Level = role.nLevel;
			profile.Exp = role.nExp;
			profile.Money = role.nMoney;
			profile.Coins = role.nCoins;
			profile.ForceGuideStep = role.nForceGuideStep;
			// A player whose forced guide has not left its first step at login has not played the tutorial;
			// the tutorial, once begun, ends with its own win.
			if (data.usMsgAction == (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_QUERY)
			{
				profile.NewGuide = role.nForceGuideStep == (int)GUIDE_FORCE_STEP.NONE;
			}
			profile.FuncGuideData1 = role.nFuncGuideData1;
			profile.FuncGuideData2 = role.nFuncGuideData2;
			profile.FuncGuideData3 = role.nFuncGuideData3;
			profile.TurretSlotCount = role.nTurretSlotCount;
			profile.FightSelect = role.nFightSelect;
		}
		else if (data.usMsgAction == (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_UNLOCK_SLOT)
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

	private enum MSG_ROLEINFO_ACTION
	{
		MSG_ROLEINFO_ACTION_QUERY = 0,      // 查询(登录时)
		MSG_ROLEINFO_ACTION_GUIDE = 1,  // 新手引导进度
		MSG_ROLEINFO_ACTION_UPDATE_SRV = 2, // 服务器修改
		MSG_ROLEINFO_ACTION_UNLOCK_SLOT = 3, // 开启炮塔栏位
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_C2S_GUIDE
	{
		public int nType;
		public int nStep;
	}

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_ROLE
	{
		public int nID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string szName;
		public int nLevel;
		public int nExp;
		public int nMoney;
		public int nCoins;
		public int nForceGuideStep;
		public int nFuncGuideData1;     // 功能引导的完成位
		public int nFuncGuideData2;
		public int nFuncGuideData3;
		public int nServerTime;         // 服务器时间(秒)
		public int nTurretSlotCount;    // 炮塔栏开启的栏位数
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] nFightSelect;      // the item type id in each fight slot, 0 for an empty slot
	}
}
