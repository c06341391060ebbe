/*
 * Runs the client's link to the game server. It reads the server list from the Network config,
 * points the shared DataNetwork at the chosen entry, and from Update pumps the socket, reconnects
 * and sends heartbeats. Incoming bytes arrive through OnReceiveData, which splits them into
 * packets, decrypts and CRC-checks them once handshake mode is on, and queues them under a mutex.
 * ProcessMsgs empties that queue on connected frames and hands each packet to the handler
 * MessageManager registered for its type. Awake must run before StartConnect, and StartConnect is
 * what lets Update do any work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Xml;

    /**
    *  网络控制管理类
    */
public class DataNetworkManager : MonoBehaviour
{
    #region 成员变量区域

    private bool m_bAutoConnect = true;                                                // 是否自动重连
    /// <summary>
    /// Reconnect attempts are spaced by m_fAutoTime seconds of real time, counted from
    /// m_fAutoTimeCount. The heartbeat pair below works the same way with a 10 second interval.
    /// </summary>
    private float m_fAutoTime = 3.0f;                                                          // 间隔时间
    private float m_fAutoTimeCount = 0.0f;                                                         // 记数
    private float m_fHeartbeatTime = 10.0f;                                                    // 心跳间隔时间
    private float m_fHeartbeatTimeCount = 0.0f;                                                   // 记数
    private static DataNetworkManager _NM = null;
    private MessageManager m_msgManager = new MessageManager();                                   // 消息管理对象
    /// <summary>
    /// Packets decoded by OnReceiveData wait here until ProcessMsgs takes them. Every access to
    /// this list goes through mut.
    /// </summary>
    private List<MessageData> _MessageDataList = new List<MessageData>();                              // 消息包缓存队列
    public static Mutex mut = new Mutex();

    public int _ServerIndex = 0;
    /// <summary>
    /// Index last passed to InitServer, null until the first call. It lets InitServer skip setting
    /// up the same server again while disconnected.
    /// </summary>
    private System.Nullable<int> m_nCurServerIndex;             // 默认值null
    /// <summary>
    /// Set by StartConnect and cleared by OnDestroyNetwork; while it is false, Update does nothing.
    /// </summary>
    private bool m_bStartUpdate = false;
    /// <summary>
    /// While bHandShake is true, incoming packets are decrypted with this key and end with a 2-byte
    /// CRC.
    /// </summary>
    private byte[] m_shareKey = null;
    private bool m_bHandShake = false;
    /// <summary>
    /// Counts reconnect attempts since the last connected frame. ProcessHeartbeat resets it, and
    /// Update gives up after three while the user is not logged in.
    /// </summary>
    private int m_reconnectCount = 0;

    #endregion

    /// <summary>
    /// 属性区域
    /// </summary>
    public bool AutoConnect
    {
        get { return m_bAutoConnect; }
        set { m_bAutoConnect = value; }
    }

    public byte[] ShareKey
    {
        get { return m_shareKey; }
        set { m_shareKey = value; }
    }

    public bool bHandShake
    {
        get { return m_bHandShake; }
        set { m_bHandShake = value; }
    }
    /**
    *  网络控制管理类实例 
    */
    public static DataNetworkManager Instance
    {
        get { return _NM; }
    }

    /// <summary>
    /// LoadConfig fills this in document order, so a server index is the position of its Server
    /// element in the config.
    /// </summary>
    private List<ServerInfo> _Server = new List<ServerInfo>();

    public class ServerInfo
    {
        public string name;     // 名称
        public string ip;        // ip地址
        public int port;        // 端口
    }		

    /**
    *加载server配置文件 
    */
    void LoadConfig()
    {
        /// 取文件内容
        string s = CALVEFENCommon.LoadConfig("Network");
            
        // An empty or missing config leaves the server list empty, so every later GetServerInfo
        // call returns null.
        if(string.IsNullOrEmpty(s)) return; // 判断内容录属否为空
        
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(s);                                      // 解析

        XmlElement element = xmlDoc.DocumentElement;
        
        //遍历节点
        foreach(XmlNode child in element){                // 遍历节点
            XmlElement ele = child as XmlElement;
            
            if(ele == null) continue;                            // 于无数据判断	
            
            if(ele.Name == "Server")
            {
                ServerInfo info = new ServerInfo();
                // A DNS attribute takes precedence: the host is resolved through
                // DataNetwork.HostnameToIp and any IP attribute is ignored.
                string DNS = ele.GetAttribute("DNS"); 
                if(string.IsNullOrEmpty(DNS))
                {
                    info.name = ele.GetAttribute("name");
                    info.ip = ele.GetAttribute("IP");
                    // GetAttribute gives an empty string for a missing attribute and
                    // Convert.ToInt32 throws on it, so each Server element needs a numeric Port.
                    info.port = Convert.ToInt32(ele.GetAttribute("Port"));
                }
                else
                {
                    info.name = ele.GetAttribute("name");
                    info.ip = DataNetwork.HostnameToIp(DNS);
                    info.port = Convert.ToInt32(ele.GetAttribute("Port"));
                }
					
                _Server.Add(info);
            }
        }
    }

    /**
    *   AWAKE方法, 设置实例  
    */
	void Awake(){
		// Handlers are registered and the server list loaded here, so both exist before
		// StartConnect calls InitServer.
		_NM = this;

        m_msgManager.Init();

        // 加载server文件
        LoadConfig();
	}

	void Update () 
    {
        if (GameApp.Instance == null)
            return;

        if (!m_bStartUpdate)
        {
            return;
        }

	    // Each frame pumps DataNetwork. The connected branch drains queued packets and keeps the
	    // heartbeat going; the other branch retries the connection.
	    if( Singleton<DataNetwork>.Instance != null )
	    {    
          Singleton<DataNetwork>.Instance.Update();

            if (Singleton<DataNetwork>.Instance.IsConnected)
	        {
                ProcessMsgs();                                 // 消息处理

                ProcessHeartbeat();                            // 心跳包
            }
	        else
	        {
	        	if (null == SDKManager.Instance)
	        	{
	        		return;
	        	}
	            // Reconnects are tried only once the SDK reports a login or a guest session.
	            if (         SDKManager.Instance.GuestLogin == false && 
		                     SDKManager.Instance.IsLogined() == false ) 
		        {
		            return;
		        }
	            // Clearing the flag makes OnReceiveData expect plain 8-byte headers with no CRC on
	            // the next connection.
	            if (bHandShake == true)
	            {
	                bHandShake = false;
	            }
	            //-------------------------- 自动重连
	            if (m_bAutoConnect)
	            {
	                // Example: after a try at 10.0 s of real time, the next one happens on the
	                // first disconnected frame after 13.0 s.
	                if (Time.realtimeSinceStartup > m_fAutoTimeCount + m_fAutoTime)
	                {
	                    if (ReconnectMenu.Instance != null && GameApp.Instance.UserLogin == true)
	                        ReconnectMenu.Instance.Show();
	                    m_fAutoTimeCount = Time.realtimeSinceStartup;
                        m_reconnectCount++;
	                    Singleton<DataNetwork>.Instance.Connect();
	                }
	            }
	        }
	    }
        // After three attempts with no connected frame in between and no user login, auto
        // reconnect is turned off and a timeout message is shown. It stays off until AutoConnect
        // is set again.
        if (m_reconnectCount == 3 && GameApp.Instance.UserLogin== false)
        {
            m_reconnectCount = 0;
            AutoConnect = false;
            GameUIAPI.ShowWindow("Panel-WaittingUI", null, true, false);
            MessageMenu.Show(GameApp.Instance.LocalizationEx["Confirm.ConnectTimeOut"], null, "MESSAGE");
        }

	}

    /// <summary>
    /// InitServer hooks this as DataNetwork's ConnectFail callback; the message is shown only
    /// before the user has logged in.
    /// </summary>
    public void NetConnectFail()
    {
        Debuger.Log("Connect Time Out");
        if (GameApp.Instance != null && GameApp.Instance.UserLogin == false)
        {
            MessageMenu.Show(GameApp.Instance.LocalizationEx["Confirm.ConnectTimeOut"], null, "MESSAGE");
        }
    }

    /**
    * 处理心跳包
    */
    public void ProcessHeartbeat()
    {
        // A MsgTick goes out once more than 10 s of real time has passed since the last one.
        // Because the count starts at zero, the first connected frame after 10 s of runtime sends
        // one at once.
        if (Time.realtimeSinceStartup > m_fHeartbeatTimeCount + m_fHeartbeatTime)
        {
            MsgTick msgTick = new MsgTick();
            msgTick.SendTick();
            m_fHeartbeatTimeCount = Time.realtimeSinceStartup;
        }
        // Any connected frame resets the reconnect counter.
        if (m_reconnectCount != 0)
        {
            m_reconnectCount = 0;
        }
    }

    public int GetServerCount()
    {
        return _Server.Count;
    }

	public ServerInfo GetServerInfo(int ServerIndex)
    {
        // An index out of range gives null, and so does any index when the config was empty.
        if (ServerIndex >= 0 && ServerIndex < _Server.Count)
        {
            return _Server[ServerIndex];
        }

		return null;
    }

    public void InitServer(int nServerIndex)
    {
        // While disconnected, calling again with the current index returns without setting the
        // server up again.
        if (Singleton<DataNetwork>.Instance.IsConnected == false)
        {
            if (m_nCurServerIndex != null)
            {
                if (m_nCurServerIndex.GetValueOrDefault() == nServerIndex && m_nCurServerIndex != null)
                {
                    return;
                }
            }
        }

        // The index is recorded before the lookup, so it is kept even when no server matches it.
        m_nCurServerIndex = nServerIndex;

        ServerInfo si = GetServerInfo(nServerIndex);

        if( si == null )
        {
           Debuger.LogWarning("server config init failure!" );
			return;
        }

        // Callbacks are hooked only when DataNetwork.Init reports success. Received bytes then go
        // to OnReceiveData and failures to NetConnectFail.
        if( Singleton<DataNetwork>.Instance.Init(si.ip, si.port) )
        {
            Singleton<DataNetwork>.Instance.OnReceivedMessageDelegate = this.OnReceiveData;
            Singleton<DataNetwork>.Instance.ConnectFail = this.NetConnectFail;
        }
    }

    public void InitServer()
    {
        InitServer(_ServerIndex);
    }

    public void StartConnect()
    {
        Debuger.Log("network: startconnect!");
        // Order matters: first enable Update, then pick the server and hook the callbacks, then
        // connect.
        m_bStartUpdate = true;
        InitServer();
        Singleton<DataNetwork>.Instance.Connect();
    }

	/**
    *   接受消息方法
    */
    public bool OnReceiveData( byte[] Data,int Length,out int UseLength)
    {		
        // Returns false when parsing stops at an incomplete or malformed packet, and UseLength
        // counts only the bytes before it. Example: with Length 30, a 20-byte packet followed by a
        // header announcing 16 bytes leaves UseLength at 20.
        bool bRet = true;

		MemoryStream ms = new MemoryStream(Data);
		BinaryReader reader = new BinaryReader(ms);

		List<MessageData> tmpList = new List<MessageData>();        // 存储一次收取多包的网络消息
		UseLength = 0;

		while(UseLength < Length)
		{
            if (Length - UseLength < 2)
            {
                bRet = false;
                break;
            }

            // The stream is moved to each packet's start because a skipped packet leaves the
            // reader partway through it.
            ms.Position = UseLength;
			ushort nSize = reader.ReadUInt16();     // 消息包大小

            // The header is four ushorts: size, content size, type and action. In handshake mode a
            // 2-byte CRC follows the content.
            int nMinSize = bHandShake ? 10 : 8;     // 包头大小(含校验)
            if (nSize < nMinSize)
            {
                bRet = false;
                break;
            }

            if (UseLength + nSize > Length)
            {
                bRet = false;
                break;
            }

            int nCRC = 0;
            if (bHandShake)
            {
                // Everything after the size field is decrypted in place with ShareKey. The CRC is
                // then computed over the packet minus its last two bytes, which hold the expected
                // CRC.
                CALVEFENCommon.CryptorEncoder(Data, (UseLength + 2), (UseLength + nSize), ref Data, ShareKey);
                nCRC = CALVEFENCommon.CRC16(Data, UseLength, (UseLength + nSize) - 2);
            }

	    	UseLength += nSize;

			MessageData cmd = new MessageData();
			cmd.usMsgSize = nSize;
			cmd.usMsgContentSize = reader.ReadUInt16();			// 消息包体大小
			
			cmd.usMsgType = reader.ReadUInt16();				// 消息包类型
			cmd.usMsgAction = reader.ReadUInt16();				// 消息包Actions

            // Example: in handshake mode, nSize 14 allows a content size of at most 4 (8 + 4 + 2).
            // A larger one drops this packet, but parsing goes on with the next.
            if (8 + cmd.usMsgContentSize + (bHandShake ? 2 : 0) > nSize)
            {
                Debuger.Log("Message ID: " + cmd.usMsgType + "  Action: " + cmd.usMsgAction + " Content Size Invalid!");
                continue;
            }
			
			//长度为0的时候也应该添加到列表中，也要传递到消息管理器中
			cmd.bytes= reader.ReadBytes(cmd.usMsgContentSize);	// 真正的数据
      
            try
            {
                if (bHandShake)
                {
                    // A packet whose CRC does not match is logged and dropped.
                    if (nCRC == reader.ReadUInt16())
                    {
                        tmpList.Add(cmd);
                    }
                    else
                    {
                        Debuger.Log("Message ID: " + cmd.usMsgType + "  Action: " + cmd.usMsgAction + "CRC Not Same!");
                    }
                }
                else
                {
                    tmpList.Add(cmd);
                }
            }
            catch (Exception e)
            {
                string eStr = "Message ID: " + cmd.usMsgType;
                Debuger.LogException(eStr, e);
            }
		}

        // Decoded packets are gathered in a local list first, so the shared queue is locked only
        // for the append.
        try
        {
            mut.WaitOne();

            foreach (MessageData md in tmpList)
            {
                _MessageDataList.Add(md);
            }

            mut.ReleaseMutex();
        }
        catch (Exception e)
        {
            Debuger.LogException("OnReceiveData", e);
        }

        tmpList.Clear();

        return bRet;
    }

	/**
	 * 	分发消息类型到相应的消息处理类 
	 */		
	void ProcessMsgs()
	{
        // 在体内处理消息
        List<MessageData> tmpList = new List<MessageData>();

        // Packets are copied out and the queue cleared under the lock, then dispatched after
        // release so handlers run without holding mut.
        mut.WaitOne();
        foreach (MessageData data in _MessageDataList)
        {
            MessageData DataTmp = new MessageData();

            DataTmp.usMsgSize = data.usMsgSize;
            DataTmp.usMsgContentSize = data.usMsgContentSize;
            DataTmp.usMsgType = data.usMsgType;
            DataTmp.usMsgAction = data.usMsgAction;
            DataTmp.bytes = new byte[data.bytes.Length];
            Array.Copy(data.bytes, DataTmp.bytes, data.bytes.Length);

            tmpList.Add(DataTmp);
        }

        _MessageDataList.Clear();

        mut.ReleaseMutex();

        foreach (MessageData data in tmpList)
        {
            try
            {
                // The handler is the shared instance MessageManager registered for this type. An
                // exception in one handler is logged and the remaining packets are still
                // processed.
                NetMsg netmsg = m_msgManager.CreateMsg(data.usMsgType);

                if (netmsg != null)
                {
                    netmsg.Process(data);
                }
                else
                {
                    Debuger.Log("There is not Receiver, MessageID:" + data.usMsgType);
                }
            }
            catch (Exception e)
            {
                string eStr = "Type: " + data.usMsgType + " Action: " + data.usMsgAction;
                Debuger.LogException("ProcessMsgs " + eStr, e);
            }
        }
	}

	void OnDestroy()
	{
		OnDestroyNetwork();
	}

	public void OnDestroyNetwork()
    {
		m_bStartUpdate = false;
        _MessageDataList.Clear();

        // Only the active singleton detaches from DataNetwork and closes it, so destroying any
        // other instance leaves the connection alone.
        if (Singleton<DataNetwork>.Instance != null && this == _NM)
        {
            Singleton<DataNetwork>.Instance.OnReceivedMessageDelegate -= this.OnReceiveData;
            Singleton<DataNetwork>.Instance.NotifyClose();
        }

	}

    public void Disconnect()
    {
        if (Singleton<DataNetwork>.Instance == null)
            return ;
        Singleton<DataNetwork>.Instance.NotifyClose();
    }

    public void TestData()
    {
        // Switches to handshake mode with a fixed key and runs OnReceiveData on a fixed 12-byte
        // buffer.
        bHandShake = true;
        m_shareKey = CALVEFENCommon.ConvertUInt64ToByteArray(6358044926049913385);

        int nUsedSize = 0;
        byte[] Data = new byte[12] {0x0c, 0x00, 0x08, 0x29, 0x89, 0x3b, 0x51, 0x2c, 0x83, 0x2e, 0xa6, 0xb1};
        OnReceiveData(Data, Data.Length, out nUsedSize);
        
    }

}
