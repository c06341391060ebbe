/// <summary>
/// Binding the guest to an account. No page sends or reads these packets; NetMsg.Process logs each one that comes.
/// </summary>
public class MsgReqBind : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_REQBING;
	}
}
