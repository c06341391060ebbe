using System;

namespace CALVEFEN
{
	/// <summary>
	/// One upgradable property of an item at its current rank: its config row in the promotion table
	/// and the level reached.
	/// </summary>
	public class Property
	{
		public PromotionTable.Rank.Property Config;
		/// <summary>
		/// The property's position in its rank, the index the upgrade messages send.
		/// </summary>
		public int index;
		public int level;
		/// <summary>
		/// When the running upgrade ends (server time); null while none runs.
		/// </summary>
		public DateTime? upgradeTime;

		public Property(PromotionTable.Rank.Property config, int index)
		{
			Config = config;
			this.index = index;
		}

		public float GetValue()
		{
			return Config.GetValue(level);
		}
	}
}
