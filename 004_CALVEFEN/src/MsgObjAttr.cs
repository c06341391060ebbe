/// <summary>
/// Object attributes. No page sends or reads these packets; NetMsg.Process logs each one that comes.
/// </summary>
public class MsgObjAttr : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_OBJ_ATTR;
	}
}
