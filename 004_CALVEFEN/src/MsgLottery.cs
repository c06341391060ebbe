/// <summary>
/// The lottery. No page sends or reads these packets; NetMsg.Process logs each one that comes.
/// </summary>
public class MsgLottery : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_LOTTERY;
	}
}
