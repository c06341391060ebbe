using System.Runtime.InteropServices;

/// <summary>
/// The server opens each connection with its key. From then on every packet it sends is encrypted
/// with that key and carries a CRC; the client's acknowledgement, still plain, tells the server the
/// client has switched. The guest login follows it.
/// </summary>
public class MsgHandShake : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_HANDSHAKE;
	}

	public override void Process(MessageData data)
	{
		if (data.usMsgAction == (int)MSG_HANDSHAKE_ACTION.MSG_HANDSHAKE_ACTION_KEY)
		{
			MSG_S2C_KEY key = GetMessage<MSG_S2C_KEY>(data);
			DataNetworkManager.Instance.ShareKey = CALVEFENCommon.ConvertUInt64ToByteArray(key.uKey);
			m_uAction = (int)MSG_HANDSHAKE_ACTION.MSG_HANDSHAKE_ACTION_ACK;
			SendMessage(new byte[0]);
			DataNetworkManager.Instance.bHandShake = true;
			if (SDKManager.Instance.GuestLogin)
			{
				new MsgLogin().SendGuestLogin();
			}
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_HANDSHAKE_ACTION
	{
		MSG_HANDSHAKE_ACTION_KEY = 0,   // 服务器下发密钥
		MSG_HANDSHAKE_ACTION_ACK = 1,   // 客户端确认
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_KEY
	{
		public ulong uKey;
	}
}
