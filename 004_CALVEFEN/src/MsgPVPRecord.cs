/// <summary>
/// PVP records (the leave-words channel): taking a record's reward, and the server's notice of a
/// rank reward, which the main menu pops up.
/// </summary>
public class MsgPVPRecord : NetMsg
{
	/// <summary>
	/// Set by the server's rank-reward notice; ViewModel.PopMenu clears it when it shows the menu.
	/// </summary>
	public static bool ShowRankRewardMenu = false;
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_LEAVEWORDS;
	}

	public void SendTakeRecordReward(int messageId, CallBack callback)
	{
		m_uAction = (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_TAKE_REWARD;
		this.SendMessage<int>(ref messageId);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_TAKE_REWARD)
		{
			Result result = GetMessage<Result>(data);
			if (null != m_callback)
			{
				m_callback(result.result == 0);
			}
		}
		else if (data.usMsgAction == (int)MSG_PVPRECORD_ACTION.MSG_PVPRECORD_ACTION_RANK_REWARD)
		{
			ShowRankRewardMenu = true;
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_PVPRECORD_ACTION
	{
		MSG_PVPRECORD_ACTION_TAKE_REWARD = 1,   // 领取记录奖励
		MSG_PVPRECORD_ACTION_RANK_REWARD = 2,   // 服务器下发排名奖励
	};
}
