using System.Runtime.InteropServices;

/// <summary>
/// Sign-in: the guest login goes out once the handshake is done. The server answers with the
/// player's records (role, items, achievements…) and then the login result.
/// </summary>
public class MsgLogin : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_FENRANIX_CONN;
	}

	public void SendGuestLogin()
	{
		m_uAction = (int)MSG_LOGIN_ACTION.MSG_LOGIN_ACTION_GUEST;
		SendMessage(new byte[0]);
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_LOGIN_ACTION.MSG_LOGIN_ACTION_GUEST)
		{
			MSG_S2C_LOGIN result = GetMessage<MSG_S2C_LOGIN>(data);
			if (result.usResult == 0)
			{
				GameApp.Instance.UserLogin = true;
				Singleton<UmengEventStatistics>.Instance.Login(GameApp.Instance.Profile.ID);
				// A new player goes to the tutorial level first.
				if (GameApp.Instance.Profile.NewGuide)
				{
					GameApp.Instance.LoadLevel();
				}
			}
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_LOGIN_ACTION
	{
		MSG_LOGIN_ACTION_GUEST = 1,     // 游客登录
	};

	// 登录结果, 0 为成功
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_LOGIN
	{
		public ushort usResult;
	}
}
