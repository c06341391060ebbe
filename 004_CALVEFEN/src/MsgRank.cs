using System.Runtime.InteropServices;
using CALVEFEN;

/// <summary>
/// The PVP rank list: the server sends each row, and the player's own rank and score in the same
/// layout.
/// </summary>
public class MsgRank : NetMsg
{
	public override ushort GetMsgType()
	{
		return MessageManager._MSG_RANK;
	}

	public override void Process(MessageData data)
	{
		PlayerProfile profile = GameApp.Instance.Profile;
		if (data.usMsgAction == (int)MSG_RANK_ACTION.MSG_RANK_ACTION_LIST)
		{
			MSG_S2C_RANK rank = GetMessage<MSG_S2C_RANK>(data);
			// Rows are kept by rank: a row for a rank already listed replaces it.
			PlayerProfile.RankRecord row = profile.RankList.Find(r => r.Rank == rank.nRank);
			if (row == null)
			{
				row = new PlayerProfile.RankRecord { Rank = rank.nRank };
				profile.RankList.Add(row);
				profile.RankList.Sort((a, b) => a.Rank.CompareTo(b.Rank));
			}
			row.Score = rank.nScore;
			row.Name = rank.szName;
		}
		else if (data.usMsgAction == (int)MSG_RANK_ACTION.MSG_RANK_ACTION_SELF)
		{
			MSG_S2C_RANK rank = GetMessage<MSG_S2C_RANK>(data);
			profile.PVPRank = rank.nRank;
			profile.PVPScore = rank.nScore;
		}
		else
		{
			base.Process(data);
		}
	}

	private enum MSG_RANK_ACTION
	{
		MSG_RANK_ACTION_LIST = 0,   // 排行榜的一行
		MSG_RANK_ACTION_SELF = 1,   // 自己的排名
	};

	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct MSG_S2C_RANK
	{
		public int nRank;
		public int nScore;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string szName;
	}
}
