// 心跳包: a body-less packet that keeps the link alive; the server does not answer it.
public class MsgTick : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_TICK;
	}

	public void SendTick()
	{
		m_uAction = 0;
		SendMessage(new byte[0]);
	}
}
