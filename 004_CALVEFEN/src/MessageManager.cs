/*
 * Keeps the message type codes shared with the server and a table from each code to the handler
 * object that processes it. Init, called from DataNetworkManager.Awake, registers one handler
 * instance under the code its GetMsgType returns. CreateMsg then looks up that instance for each
 * received packet's type.
 */
using System.Collections.Generic;

// 管理网络接收到的消息
public class MessageManager
{
//-----------------------------------------------------
// 网络消息类型和消息体
//------------------------------------------------------

    //--------------------------------------------------
    // 通用

    public const ushort _MSG_NONE = 0;
    public const ushort _MSG_DATALOG = 114;

    //--------------------------------------------------
    // 逻辑
    public const ushort _LOGIC_MSG_BEGIN   = 2000;

    public const ushort _MSG_FENRANIX_CONN  = 2001;
    public const ushort _MSG_FENRANIX_REGISTER = 2002;
    /// <summary>
    /// Logic codes count up from 2000, so _MSG_NOTIFY is 2003 and _MSG_RANK is 2022; _MSG_TICK
    /// below is 12003.
    /// </summary>
    public const ushort _MSG_NOTIFY = (_LOGIC_MSG_BEGIN + 3);
    public const ushort _MSG_ROLEINFO = (_LOGIC_MSG_BEGIN + 4);
    public const ushort _MSG_ITEMINFO = (_LOGIC_MSG_BEGIN + 5);
    public const ushort _MSG_CORPSEINFO = (_LOGIC_MSG_BEGIN + 6); 
    public const ushort _MSG_TOWERINFO = (_LOGIC_MSG_BEGIN + 7);
    public const ushort _MSG_ACHIEVEMENT = (_LOGIC_MSG_BEGIN + 8);        // 成就
    public const ushort _MSG_PVPDATA = (_LOGIC_MSG_BEGIN + 9);
    public const ushort _MSG_XMODE = (_LOGIC_MSG_BEGIN + 10);
    public const ushort _MSG_CHAPTER = (_LOGIC_MSG_BEGIN + 11);
    public const ushort _MSG_LOGINGIFT = (_LOGIC_MSG_BEGIN + 12);            // login
    public const ushort _MSG_LEAVEWORDS = (_LOGIC_MSG_BEGIN + 13);
    public const ushort _MSG_LOTTERY = (_LOGIC_MSG_BEGIN + 14);         // lottery
    public const ushort _MSG_RECHARGE = (_LOGIC_MSG_BEGIN + 15);
    public const ushort _MSG_REQBING = (_LOGIC_MSG_BEGIN + 16);
    public const ushort _MSG_ACTIVITY_GET = (_LOGIC_MSG_BEGIN + 18);
    public const ushort _MSG_HANDSHAKE = (_LOGIC_MSG_BEGIN + 19);
    public const ushort _MSG_OBJ_ATTR = (_LOGIC_MSG_BEGIN + 20);
    public const ushort _MSG_RANK = (_LOGIC_MSG_BEGIN + 22);
    //--------------------------------------------------


    //--------------------------------------------------
    // 大厅
    public const ushort _MSG_GENERAL = 12000;
    public const ushort _MSG_TICK = (_MSG_GENERAL + 3);             // 心跳包

#region 成员
    /// <summary>
    /// Holds one handler per type, and that same object receives every packet of its type.
    /// </summary>
    private Dictionary<ushort, NetMsg> m_messageDic = new Dictionary<ushort, NetMsg>();         // 消息类型和消息包接受对象
	
#endregion

#region 方法
    /**
     * MessageManager 构造函数
     */
    public MessageManager()
    {

    }
    /// <summary>
    /// Must run before any packet is dispatched; a type not registered here gets no handler.
    /// </summary>
    public void Init()
    {
        RegisterMessage(new MsgActivityGet());
        RegisterMessage(new MsgReqBind());
        RegisterMessage(new MsgRank());
        RegisterMessage(new MsgLogin());
        RegisterMessage(new MsgRename());
        RegisterMessage(new MsgRoleInfo());
        RegisterMessage(new MsgItemInfo());
        RegisterMessage(new MsgPVPData());
        RegisterMessage(new MsgTowerInfo());
        RegisterMessage(new MsgCorpseInfo());
        RegisterMessage(new MsgAchievement());
        RegisterMessage(new MsgLoginGift());
        RegisterMessage(new MsgChapter());
        RegisterMessage(new MsgXMode());
        RegisterMessage(new MsgPVPRecord());
        RegisterMessage(new MsgLottery());
        RegisterMessage(new MsgNotify());
        RegisterMessage(new MsgRecharge());
        RegisterMessage(new MsgHandShake());
        RegisterMessage(new MsgTick());
        RegisterMessage(new MsgObjAttr());
    }
	/**
     * 注册需要处理的消息
     */
    void RegisterMessage(NetMsg msg)
    {
        // A second handler for a type already in use is logged and ignored, and the first one
        // stays.
        if (m_messageDic.ContainsKey(msg.GetMsgType()))
        {
            Debuger.LogError("The same message has been registered!");
            return;
        }
        else
        {
            m_messageDic.Add(msg.GetMsgType(), msg);
        }
    }
    /**
    * 根据消息ID创建消息包
    */
    public NetMsg CreateMsg(ushort msgType)
    {
        // Returns the registered instance rather than a new object, or null for an unregistered
        // type, which ProcessMsgs logs.
        NetMsg TMT = null;

        if (m_messageDic.ContainsKey(msgType))
        {
            TMT = m_messageDic[msgType];
        }


        return TMT;
    }

#endregion

}
