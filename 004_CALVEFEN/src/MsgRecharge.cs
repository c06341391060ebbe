/// <summary>
/// Recharges (coins bought). No page sends or reads these packets; NetMsg.Process logs each one that comes.
/// </summary>
public class MsgRecharge : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_RECHARGE;
	}
}
