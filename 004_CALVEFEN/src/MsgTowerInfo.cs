using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// The towers of the player's PVP base, each named by its place in the PVP config: the server's
/// records fill the profile's pvpInfo.Towers; the upgrade and speed-up requests are answered by the
/// changed records and then a Result for the same action.
/// </summary>
public class MsgTowerInfo : NetMsg
{
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_TOWERINFO;
	}

	public void SendUpgrade(int index, CallBack callback)
	{
		Send(MSG_TOWER_ACTION.MSG_TOWER_ACTION_UPGRADE_CLT, index, callback);
	}

	public void SendSpeedUp(int index, CallBack callback)
	{
		Send(MSG_TOWER_ACTION.MSG_TOWER_ACTION_SPEEDUP_CLT, index, callback);
	}

	private void Send(MSG_TOWER_ACTION action, int index, CallBack callback)
	{
		m_uAction = (int)action;
		this.SendMessage<int>(ref index);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_TOWER_ACTION.MSG_TOWER_ACTION_QUERY || data.usMsgAction == (int)MSG_TOWER_ACTION.MSG_TOWER_ACTION_UPDATE_SRV)
		{
			MSG_S2C_TOWER record = GetMessage<MSG_S2C_TOWER>(data);
			PlayerProfile.PVPInfo info = GameApp.Instance.Profile.pvpInfo;
			string name = GameApp.Instance.PVPConfig.TowersConfig[record.nIndex].Name;
			PlayerProfile.PVPInfo.Tower tower = info.GetTower(name);
			if (tower == null || tower.Level != record.nLevel)
			{
				// A level risen is an upgrade ended, which the PVP page announces.
				if (tower != null && record.nLevel > tower.Level)
				{
					info.EndedUpgrades[name] = tower.Level;
				}
				tower = new PlayerProfile.PVPInfo.Tower(record.nIndex, record.nLevel);
				info.Towers[name] = tower;
			}
			tower.UpgradeTime = TimeManager.Instance.ToServerTime(record.nUpgradeEnd);
		}
		else if (data.usMsgAction == (int)MSG_TOWER_ACTION.MSG_TOWER_ACTION_UPGRADE_CLT || data.usMsgAction == (int)MSG_TOWER_ACTION.MSG_TOWER_ACTION_SPEEDUP_CLT)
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

	private enum MSG_TOWER_ACTION
	{
		MSG_TOWER_ACTION_QUERY = 0,         // 查询(登录时)
		MSG_TOWER_ACTION_UPDATE_SRV = 1,    // 服务器修改
		MSG_TOWER_ACTION_UPGRADE_CLT = 2,   // 升级
		MSG_TOWER_ACTION_SPEEDUP_CLT = 3,   // 立即完成升级
	};

	// 塔: PVP 配置中的序号, 等级, 升级结束时间(服务器时间, 0 为没有升级)
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_TOWER
	{
		public int nIndex;
		public int nLevel;
		public int nUpgradeEnd;
	}
}
