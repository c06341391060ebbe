/// <summary>
/// Fixed rules of the game's economy and PVP.
/// </summary>
public static class CALVEFENConfig
{
	/// <summary>
	/// Minutes of upgrade time that one coin skips.
	/// </summary>
	public const float CoolMinute = 10f;

	/// <summary>
	/// By item rank (star): the player level from which the upgrade hint shows.
	/// </summary>
	public static readonly int[] UpgradeTipStarShow = { 1, 5, 10, 15, 20, 25 };

	/// <summary>
	/// Money that opening one more slot of the turret bar costs.
	/// </summary>
	public const int TurretSlotMoney = 500;

	/// <summary>
	/// Money that one coin is worth.
	/// </summary>
	private const int MoneyPerCoin = 100;

	public static int ToMoney(int coins)
	{
		return coins * MoneyPerCoin;
	}

	/// <summary>
	/// A PVP defender's HP at its player level.
	/// </summary>
	public static int PVPDefenderHP(int level)
	{
		return 1000 + 200 * level;
	}
}
