/*
 * Sends achievement progress updates and reward claims, and applies the server's achievement
 * replies to the player profile. Each send method sets its action and stores a static callback.
 * Process, reached through the shared handler, branches on the reply's action: query and
 * server-update replies insert or update an AchievementInfo, and reward replies report success
 * through the stored callback. The structs are packed with no padding so their fields line up byte
 * for byte with the packet body.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


public class MsgAchievement : NetMsg
{
    public const int _MAX_ACHIEVE_SIZE = 33;

    /// <summary>
    /// Static, so the callback stored by whichever instance sent a request is the one the
    /// registered handler later calls.
    /// </summary>
    public static CallBack m_callback = null;
    public MsgAchievement()
    {

    }

    public override ushort GetMsgType()
    {
        return MessageManager._MSG_ACHIEVEMENT;
    }

    public void SendUpdate(int group, int detail, int process, CallBack callback)
    {
        // Action 1 marks a client-side update; it is set before the send that follows.
        m_uAction = (int)MSG_ACHIEVE_INFO_ACTION.MSG_ACHIEVE_ACTION_UPDATE_CLT;
        MSG_C2S_UPDATE c2sUpdata = new MSG_C2S_UPDATE();
        c2sUpdata.nGroup = group;
        c2sUpdata.nDetail = detail;
        c2sUpdata.nProcess = process;
        this.SendMessage<MSG_C2S_UPDATE>(ref c2sUpdata);
        m_callback = callback;
    }

    public void SendGetReward(int group, int detail, CallBack callback)
    {
        // Action 3 claims a reward; the reply comes back as action 4.
        m_uAction = (int)MSG_ACHIEVE_INFO_ACTION.MSG_ACHIEVE_ACTION_AWARD_CLT;
        MSG_C2S_GETAWARD c2sAward = new MSG_C2S_GETAWARD();
        c2sAward.nGroup = group;
        c2sAward.nDetail = detail;
        this.SendMessage<MSG_C2S_GETAWARD>(ref c2sAward);
        // Each request replaces the previous callback, so only the latest caller hears the reward
        // reply.
        m_callback = callback;
    }

    // 消息处理部份
    public override void Process(MessageData data)
    {
        CALVEFEN.PlayerProfile profile = GameApp.Instance.Profile;
        if ((data.usMsgAction == (int)MSG_ACHIEVE_INFO_ACTION.MSG_ACHIEVE_ACTION_QUERY) || (data.usMsgAction == (int)MSG_ACHIEVE_INFO_ACTION.MSG_ACHIEVE_ACTION_UPDATE_SRV))
        {
            MSG_S2C_UPDATE updata = GetMessage<MSG_S2C_UPDATE>(data);
            // Entries are matched by group. A group not yet in the profile gets a new entry, and
            // all four fields are overwritten either way.
            CALVEFEN.PlayerProfile.AchievementInfo info = profile.GetAchievementInfoByGourpIndex(updata.nGroup);
            if (info == null)
            {
                info = new CALVEFEN.PlayerProfile.AchievementInfo();
                profile.Achievement.Add(info);
            }
            info.GroupIndex = updata.nGroup;
            info.DetaiIndex = updata.nDetail;
            info.CurrentValue = updata.nProcess;
            info.RewardIndex = updata.nAward;
        }
        else if (data.usMsgAction == (int)MSG_ACHIEVE_INFO_ACTION.MSG_ACHIEVE_ACTION_AWARD_SRV)
        {
            NetMsg.Result result = GetMessage<NetMsg.Result>(data);
            if (null != m_callback)
            {
                // The callback receives true only for result 0, the SUCCESS value.
                m_callback(result.result == (int)MSG_ITEM_RESULT.MSG_ITEM_RESULT_SUCCESS);
            }
        }
        else
        {
            Debuger.Log("Message ID: " + data.usMsgType + "  Action : " + data.usMsgAction + " Not Use");
        }
    }
    /// <summary>
    /// Uses default enum numbering, so SUCCESS is 0 and FAIL is 1.
    /// </summary>
    private enum MSG_ITEM_RESULT
    {
        MSG_ITEM_RESULT_SUCCESS,
        MSG_ITEM_RESULT_FAIL,
    }

    private enum MSG_ACHIEVE_INFO_ACTION
    {
        MSG_ACHIEVE_ACTION_QUERY = 0, // 查询
        MSG_ACHIEVE_ACTION_UPDATE_CLT = 1, //客户端修改
        MSG_ACHIEVE_ACTION_UPDATE_SRV = 2, //服务器修改
        MSG_ACHIEVE_ACTION_AWARD_CLT = 3, //领取奖励
        MSG_ACHIEVE_ACTION_AWARD_SRV = 4, //领取奖励回复
        
    };
    // 消息包体
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_S2C_UPDATE  //更改
    {
        /// <summary>
        /// Four 4-byte ints with Pack 1 make a 16-byte body read through GetMessage.
        /// </summary>
        public int	                nGroup;//成就类型
        public int 	                nDetail;//成就类型下的第几条（每条）
        public int 	                nProcess;//成就数值
        public int                  nAward;
    }

    /// <summary>
    /// Request body for action 1: group, detail and progress, 12 bytes.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_C2S_UPDATE  // 更改
    {
        public int                  nGroup;//成就类型
        public int 	                nDetail;//成就类型下的第几条（每条）
        public int 	                nProcess;//成就数值
    }
    
    /// <summary>
    /// Request body for action 3: group and detail, 8 bytes.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MSG_C2S_GETAWARD // 领取奖励
    {
        public int                  nGroup;//成就类型
        public int 	                nDetail;//成就类型下的第几条（每条）
    }
}
