using System;

/// <summary>
/// The clock the upgrade cool-downs count against.
/// </summary>
public class TimeManager
{
	private static TimeManager s_instance = new TimeManager();

	public static TimeManager Instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// The server stand-in keeps no clock of its own, so the server's now is the local time.
	/// </summary>
	public DateTime GetServerNow()
	{
		return DateTime.Now;
	}
}
