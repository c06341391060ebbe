/*
 * Handles chapter packets. The server's level records set the star flags of levels already in the
 * profile, and SendEndFight reports a fight whose Result reply goes to the stored callback.
 * m_callback is static and each send overwrites it, so only the latest caller is answered.
 */
using System.Runtime.InteropServices;

public class MsgChapter : NetMsg
{
	public static CallBack m_callback = null;

	public override ushort GetMsgType()
	{
		return MessageManager._MSG_CHAPTER;
	}

	/// <summary>
	/// Reports a finished fight; the server answers with the level's record and then a Result for
	/// the same action.
	/// </summary>
	public void SendEndFight(int levelId, int score, int star, bool win, CallBack callback)
	{
		m_uAction = (int)MSG_CHAPTER_ACTION.MSG_CHAPTER_ACTION_END_FIGHT;
		MSG_C2S_END_FIGHT c2sEnd = new MSG_C2S_END_FIGHT();
		c2sEnd.nLevel = levelId;
		c2sEnd.nScore = score;
		c2sEnd.nStar = star;
		// The bool goes out as an int, 1 for a win and 0 for a loss.
		c2sEnd.nWin = win ? 1 : 0;
		this.SendMessage<MSG_C2S_END_FIGHT>(ref c2sEnd);
		m_callback = callback;
	}

	public override void Process(MessageData data)
	{
		// The login's records and the server's later updates share one layout.
		if (data.usMsgAction == (int)MSG_CHAPTER_ACTION.MSG_CHAPTER_ACTION_QUERY || data.usMsgAction == (int)MSG_CHAPTER_ACTION.MSG_CHAPTER_ACTION_UPDATE_SRV)
		{
			MSG_S2C_LEVEL level = GetMessage<MSG_S2C_LEVEL>(data);
			CALVEFEN.PlayerProfile.LevelRecord record = GameApp.Instance.Profile.GetLevelRecord(level.nLevel);
			// A level with no record in the profile is skipped rather than created.
			if (record != null)
			{
				// The whole bit set replaces the old flags.
				record.StarFlag = level.nStarFlag;
			}
		}
		else if (data.usMsgAction == (int)MSG_CHAPTER_ACTION.MSG_CHAPTER_ACTION_END_FIGHT)
		{
			Result result = GetMessage<Result>(data);
			if (null != m_callback)
			{
				// Only a result of 0 passes true.
				m_callback(result.result == 0);
			}
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_CHAPTER_ACTION
	{
		MSG_CHAPTER_ACTION_QUERY = 0,       // 查询(登录时)
		MSG_CHAPTER_ACTION_END_FIGHT = 1,   // 战斗结束
		MSG_CHAPTER_ACTION_UPDATE_SRV = 2,  // 服务器修改
	};

	/// <summary>
	/// Sequential layout with Pack 1 sends the four ints back to back, 16 bytes in all.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_C2S_END_FIGHT
	{
		public int nLevel;
		public int nScore;
		public int nStar;
		public int nWin;
	}

	// 关卡记录: 得到的星(位)
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_LEVEL
	{
		public int nLevel;
		public int nStarFlag;
	}
}
