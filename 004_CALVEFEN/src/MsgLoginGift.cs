/// <summary>
/// The server's login-gift notice; the gift menu waits until the main menu pops it.
/// </summary>
public class MsgLoginGift : NetMsg
{
	/// <summary>
	/// Set by the notice; ViewModel.PopMenu clears it when it shows the gift menu.
	/// </summary>
	public static bool delayShowLoginGift = false;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_LOGINGIFT;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_LOGINGIFT_ACTION.MSG_LOGINGIFT_ACTION_NOTIFY)
		{
			delayShowLoginGift = true;
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_LOGINGIFT_ACTION
	{
		MSG_LOGINGIFT_ACTION_NOTIFY = 1,    // 登录礼包通知
	};
}
