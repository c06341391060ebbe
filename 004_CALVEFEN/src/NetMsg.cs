using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Sender and receiver of one message type. A packet sent is its size, body size, type and action,
/// each a little-endian ushort, then the body: the struct as Marshal lays it out by its StructLayout (Pack=1).
/// </summary>
public abstract class NetMsg
{
	protected int m_uAction = 0;

	public abstract ushort GetMsgType();

	public virtual void Process(MessageData data)
	{
		Debuger.Log("Message ID: " + data.usMsgType + "  Action : " + data.usMsgAction + " Not Use");
	}

	public void SendMessage<T>(ref T body) where T : struct
	{
		int size = Marshal.SizeOf(typeof(T));
		byte[] bytes = new byte[size];
		IntPtr ptr = Marshal.AllocHGlobal(size);
		try
		{
			Marshal.StructureToPtr(body, ptr, false);
			Marshal.Copy(ptr, bytes, 0, size);
		}
		finally
		{
			Marshal.FreeHGlobal(ptr);
		}
		SendMessage(bytes);
	}

	protected void SendMessage(byte[] body)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(ms);
		writer.Write((ushort)(8 + body.Length));
		writer.Write((ushort)body.Length);
		writer.Write(GetMsgType());
		writer.Write((ushort)m_uAction);
		writer.Write(body);
		Singleton<DataNetwork>.Instance.Send(ms.ToArray());
	}

	/// <summary>
	/// A body shorter than T leaves T's remaining fields zero.
	/// </summary>
	public T GetMessage<T>(MessageData data) where T : struct
	{
		int size = Marshal.SizeOf(typeof(T));
		IntPtr ptr = Marshal.AllocHGlobal(size);
		try
		{
			byte[] bytes = new byte[size];
			Array.Copy(data.bytes, bytes, Math.Min(size, data.bytes.Length));
			Marshal.Copy(bytes, 0, ptr, size);
			return (T)Marshal.PtrToStructure(ptr, typeof(T));
		}
		finally
		{
			Marshal.FreeHGlobal(ptr);
		}
	}

	// 通用返回结果, 0 为成功
	[StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
	public struct Result
	{
		public int result;
	}
}
