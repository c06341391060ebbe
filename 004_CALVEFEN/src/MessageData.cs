/// <summary>
/// One packet from the server: its header fields and its body, without the CRC.
/// </summary>
public class MessageData
{
	public ushort usMsgSize;
	public ushort usMsgContentSize;
	public ushort usMsgType;
	public ushort usMsgAction;
	public byte[] bytes;
}
