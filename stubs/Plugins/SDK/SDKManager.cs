// Stands in for the sign-in SDK: it holds no accounts, so a player is never signed in through it and plays as a guest.
public class SDKManager
{
	private static SDKManager s_instance = new SDKManager();

	public static SDKManager Instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// True while the player plays as a guest; the game sets it when it logs in without an account.
	/// </summary>
	public bool GuestLogin { get; set; }

	public bool IsLogined()
	{
		return false;
	}

	public void TryLogout()
	{
		GuestLogin = false;
	}
}
