/// <summary>
/// The server's notices. No page sends or reads these packets; NetMsg.Process logs each one that comes.
/// </summary>
public class MsgNotify : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_NOTIFY;
	}
}
