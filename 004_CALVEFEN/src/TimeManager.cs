using System;

/// <summary>
/// The server's clock, which the upgrade cool-downs count against. The server sends its time with
/// the role record; the times in its records are seconds on that clock (Unix time).
/// </summary>
public class TimeManager
{
	private static TimeManager s_instance = new TimeManager();

	/// <summary>
	/// How far the server's clock runs ahead of the local one.
	/// </summary>
	private TimeSpan m_offset = TimeSpan.Zero;

	public static TimeManager Instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// The local time until the server has sent its own.
	/// </summary>
	public DateTime GetServerNow()
	{
		return DateTime.Now + m_offset;
	}

	public void SetServerNow(int serverSeconds)
	{
		m_offset = ToDateTime(serverSeconds) - DateTime.Now;
	}

	/// <summary>
	/// A time of the server's records; 0 stands for none.
	/// </summary>
	public DateTime? ToServerTime(int serverSeconds)
	{
		return serverSeconds == 0 ? (DateTime?)null : ToDateTime(serverSeconds);
	}

	private static DateTime ToDateTime(int serverSeconds)
	{
		return DateTimeOffset.FromUnixTimeSeconds(serverSeconds).LocalDateTime;
	}
}
