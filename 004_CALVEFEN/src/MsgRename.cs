/// <summary>
/// Registering the player's name. No page sends or reads these packets; NetMsg.Process logs each one that comes.
/// </summary>
public class MsgRename : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_FENRANIX_REGISTER;
	}
}
