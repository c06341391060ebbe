using System.Runtime.InteropServices;

/// <summary>
/// Data log: reports to the server where money came from. The server does not answer it.
/// </summary>
public class MsgData : NetMsg
{
	// 金钱来源
	public const int PVPRank = 1;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_DATALOG;
	}

	public void SendMoneyGain(int money, int source, bool eMoney)
	{
		m_uAction = (int)MSG_DATA_ACTION.MSG_DATA_ACTION_MONEY_GAIN;
		MSG_C2S_MONEY_GAIN c2sGain = new MSG_C2S_MONEY_GAIN();
		c2sGain.nMoney = money;
		c2sGain.nSource = source;
		c2sGain.nEMoney = eMoney ? 1 : 0;
		this.SendMessage<MSG_C2S_MONEY_GAIN>(ref c2sGain);
	}

	private enum MSG_DATA_ACTION
	{
		MSG_DATA_ACTION_MONEY_GAIN = 1, // 获得金钱
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_C2S_MONEY_GAIN
	{
		public int nMoney;
		public int nSource;
		public int nEMoney;    // 1: 钻石, 0: 金币
	}
}
