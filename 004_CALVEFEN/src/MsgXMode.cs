public class MsgXMode : NetMsg
{
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_XMODE;
	}

	/// <summary>
	/// Asks for the reward of a finished round; the body is the round index and the reply a Result.
	/// </summary>
	public void SendGetReward(int round, CallBack callback)
	{
		m_uAction = (int)MSG_XMODE_ACTION.MSG_XMODE_ACTION_GET_REWARD;
		this.SendMessage<int>(ref round);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_XMODE_ACTION.MSG_XMODE_ACTION_GET_REWARD)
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
	};
}
