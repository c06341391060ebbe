// Stands in for the Umeng game-analytics SDK's Umeng.GA: prints each event it is given.
namespace Umeng
{
	/// <summary>
	/// Each call only logs its arguments to the Unity console; the Umeng SDK records these events
	/// and reports them to Umeng.
	/// </summary>
	public static class GA
	{
		public enum PaySource
		{
			AppStore = 1,
		}

		public enum BonusSource
		{
			Player = 1,
		}

		public static void Buy(string item, int amount, double price)
		{
			Analytics.Print("Buy", item, amount, price);
		}

		public static void Use(string item, int amount, double price)
		{
			Analytics.Print("Use", item, amount, price);
		}

		public static void Pay(double cash, PaySource source, double coin)
		{
			Analytics.Print("Pay", cash, source, coin);
		}

		public static void StartLevel(string level)
		{
			Analytics.Print("StartLevel", level);
		}

		public static void FinishLevel(string level)
		{
			Analytics.Print("FinishLevel", level);
		}

		public static void FailLevel(string level)
		{
			Analytics.Print("FailLevel", level);
		}

		public static void ProfileSignIn(string userId)
		{
			Analytics.Print("ProfileSignIn", userId);
		}

		public static void ProfileSignOff()
		{
			Analytics.Print("ProfileSignOff");
		}

		public static void SetUserLevel(int level)
		{
			Analytics.Print("SetUserLevel", level);
		}

		public static void Bonus(double coin, BonusSource source)
		{
			Analytics.Print("Bonus", coin, source);
		}

		public static void Bonus(string item, int amount, double price, BonusSource source)
		{
			Analytics.Print("Bonus", item, amount, price, source);
		}
	}
}
