using System.Runtime.InteropServices;

public class MsgRoleInfo : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_ROLEINFO;
	}

	/// <summary>
	/// Reports a guide step: type 0 is the force step, types 1-3 the function-guide words. The server
	/// does not answer it.
	/// </summary>
	public void SendGuideCommon(int type, int step)
	{
		m_uAction = (int)MSG_ROLEINFO_ACTION.MSG_ROLEINFO_ACTION_GUIDE;
		MSG_C2S_GUIDE c2sGuide = new MSG_C2S_GUIDE();
		c2sGuide.nType = type;
		c2sGuide.nStep = step;
		this.SendMessage<MSG_C2S_GUIDE>(ref c2sGuide);
	}

	private enum MSG_ROLEINFO_ACTION
	{
		MSG_ROLEINFO_ACTION_GUIDE = 1,  // 新手引导进度
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_C2S_GUIDE
	{
		public int nType;
		public int nStep;
	}
}
