using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// The zombies (corpses) of the player's PVP base, each named by its place in the PVP config: the
/// server's records fill the profile's pvpInfo.Zombies; the upgrade and speed-up requests are
/// answered by the changed records and then a Result for the same action. The matched player's
/// zombies, in the same layout, fill pvpDefanderInfo.Zombies.
/// </summary>
public class MsgCorpseInfo : NetMsg
{
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_CORPSEINFO;
	}

	public void SendUpgrade(int index, CallBack callback)
	{
		Send(MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_UPGRADE_CLT, index, callback);
	}

	public void SendSpeedUp(int index, CallBack callback)
	{
		Send(MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_SPEEDUP_CLT, index, callback);
	}

	private void Send(MSG_CORPSE_ACTION action, int index, CallBack callback)
	{
		m_uAction = (int)action;
		this.SendMessage<int>(ref index);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_QUERY || data.usMsgAction == (int)MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_UPDATE_SRV)
		{
			MSG_S2C_CORPSE record = GetMessage<MSG_S2C_CORPSE>(data);
			PlayerProfile.PVPInfo info = GameApp.Instance.Profile.pvpInfo;
			string name = GameApp.Instance.PVPConfig.ZombiesConfig[record.nIndex].Name;
			PlayerProfile.PVPInfo.Zombie zombie = info.GetZombie(name);
			if (zombie == null || zombie.Level != record.nLevel)
			{
				// A level risen is an upgrade ended, which the PVP page announces.
				if (zombie != null && record.nLevel > zombie.Level)
				{
					info.EndedUpgrades[name] = zombie.Level;
				}
				zombie = new PlayerProfile.PVPInfo.Zombie(record.nIndex, record.nLevel);
				info.Zombies[name] = zombie;
			}
			zombie.UpgradeTime = TimeManager.Instance.ToServerTime(record.nUpgradeEnd);
		}
		else if (data.usMsgAction == (int)MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_MATCH_SRV)
		{
			MSG_S2C_CORPSE record = GetMessage<MSG_S2C_CORPSE>(data);
			string name = GameApp.Instance.PVPConfig.ZombiesConfig[record.nIndex].Name;
			GameApp.Instance.Profile.pvpDefanderInfo.Zombies[name] = new PlayerProfile.PVPInfo.Zombie(record.nIndex, record.nLevel);
		}
		else if (data.usMsgAction == (int)MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_UPGRADE_CLT || data.usMsgAction == (int)MSG_CORPSE_ACTION.MSG_CORPSE_ACTION_SPEEDUP_CLT)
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

	private enum MSG_CORPSE_ACTION
	{
		MSG_CORPSE_ACTION_QUERY = 0,         // 查询(登录时)
		MSG_CORPSE_ACTION_UPDATE_SRV = 1,    // 服务器修改
		MSG_CORPSE_ACTION_UPGRADE_CLT = 2,   // 升级
		MSG_CORPSE_ACTION_SPEEDUP_CLT = 3,   // 立即完成升级
		MSG_CORPSE_ACTION_MATCH_SRV = 4,     // 对手的僵尸
	};

	// 僵尸: PVP 配置中的序号, 等级, 升级结束时间(服务器时间, 0 为没有升级)
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_CORPSE
	{
		public int nIndex;
		public int nLevel;
		public int nUpgradeEnd;
	}
}
