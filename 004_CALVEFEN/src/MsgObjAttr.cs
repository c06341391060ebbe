/// <summary>
/// Registered for its type only: the game sends none and reads none of these packets, so they are logged.
/// </summary>
public class MsgObjAttr : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_OBJ_ATTR;
	}
}
