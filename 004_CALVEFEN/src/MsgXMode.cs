using System.Runtime.InteropServices;
using CALVEFEN;

public class MsgXMode : NetMsg
{
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_XMODE;
	}

	/// <summary>
	/// Asks for the reward of a finished round; the body is the round index. The server answers
	/// with the reward it gave (kept in the profile's WaveRewards) and then a Result.
	/// </summary>
	public void SendGetReward(int round, CallBack callback)
	{
		m_uAction = (int)MSG_XMODE_ACTION.MSG_XMODE_ACTION_GET_REWARD;
		this.SendMessage<int>(ref round);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_XMODE_ACTION.MSG_XMODE_ACTION_REWARD_SRV)
		{
			MSG_S2C_REWARD reward = GetMessage<MSG_S2C_REWARD>(data);
			GameApp.Instance.Profile.WaveRewards[reward.nRound] = new PlayerProfile.WaveReward
			{
				waveTicket = reward.nWaveTicket,
				luckDrawTicket = reward.nLuckDrawTicket,
				money = reward.nMoney,
				itemType = reward.nItemType,
				num = reward.nNum,
			};
		}
		else if (data.usMsgAction == (int)MSG_XMODE_ACTION.MSG_XMODE_ACTION_GET_REWARD)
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

	private enum MSG_XMODE_ACTION
	{
		MSG_XMODE_ACTION_GET_REWARD = 1,    // 领取回合奖励
		MSG_XMODE_ACTION_REWARD_SRV = 2,    // 服务器下发的回合奖励
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_REWARD
	{
		public int nRound;
		public int nWaveTicket;
		public int nLuckDrawTicket;
		public int nMoney;
		public int nItemType;
		public int nNum;
	}
}
