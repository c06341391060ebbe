using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The TCP link to the game server. Connect returns at once; Update, called each frame on the main
/// thread, reports a failed connect through ConnectFail, reads what has arrived without blocking and
/// hands the bytes not yet parsed to OnReceivedMessageDelegate, which says how many it used; the rest
/// waits for more data.
/// </summary>
public class DataNetwork
{
	public delegate bool ReceivedMessageDelegate(byte[] Data, int Length, out int UseLength);

	public ReceivedMessageDelegate OnReceivedMessageDelegate;
	public Action ConnectFail;

	private IPEndPoint m_endPoint;
	private Socket m_socket;
	// Set by the connect callback's thread, read by Update.
	private volatile bool m_bConnectFailed = false;
	private byte[] m_recvBuffer = new byte[131072];
	private int m_nRecvLength = 0;

	public bool IsConnected
	{
		get { return m_socket != null && m_socket.Connected; }
	}

	public static string HostnameToIp(string hostname)
	{
		IPAddress[] addresses = Dns.GetHostAddresses(hostname);
		IPAddress address = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork);
		return (address ?? addresses[0]).ToString();
	}

	public bool Init(string ip, int port)
	{
		IPAddress address;
		if (!IPAddress.TryParse(ip, out address))
		{
			return false;
		}
		m_endPoint = new IPEndPoint(address, port);
		return true;
	}

	public void Connect()
	{
		NotifyClose();
		// A failure of the connection this one replaces, not yet seen by Update, is no failure of it.
		m_bConnectFailed = false;
		if (m_endPoint == null)
		{
			m_bConnectFailed = true;
			return;
		}
		Socket socket = new Socket(m_endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
		m_socket = socket;
		socket.BeginConnect(m_endPoint, OnConnected, socket);
	}

	private void OnConnected(IAsyncResult ar)
	{
		Socket socket = (Socket)ar.AsyncState;
		try
		{
			socket.EndConnect(ar);
		}
		catch (Exception)
		{
			// A socket closed or replaced meanwhile is no failure of the current connection.
			if (socket == m_socket)
			{
				m_bConnectFailed = true;
			}
		}
	}

	public void Update()
	{
		if (m_bConnectFailed)
		{
			m_bConnectFailed = false;
			NotifyClose();
			if (ConnectFail != null)
			{
				ConnectFail();
			}
			return;
		}
		if (!IsConnected)
		{
			return;
		}
		try
		{
			if (!m_socket.Poll(0, SelectMode.SelectRead))
			{
				return;
			}
			int received = m_socket.Receive(m_recvBuffer, m_nRecvLength, m_recvBuffer.Length - m_nRecvLength, SocketFlags.None);
			// Readable with nothing to read: the server closed the link.
			if (received == 0)
			{
				NotifyClose();
				return;
			}
			m_nRecvLength += received;
		}
		catch (SocketException)
		{
			NotifyClose();
			return;
		}

		int used;
		OnReceivedMessageDelegate(m_recvBuffer, m_nRecvLength, out used);
		Buffer.BlockCopy(m_recvBuffer, used, m_recvBuffer, 0, m_nRecvLength - used);
		m_nRecvLength -= used;
	}

	public void Send(byte[] data)
	{
		if (!IsConnected)
		{
			return;
		}
		try
		{
			m_socket.Send(data);
		}
		catch (SocketException)
		{
			NotifyClose();
		}
	}

	public void NotifyClose()
	{
		if (m_socket != null)
		{
			m_socket.Close();
			m_socket = null;
		}
		m_nRecvLength = 0;
	}
}
