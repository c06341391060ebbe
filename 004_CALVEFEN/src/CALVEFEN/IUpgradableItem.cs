namespace CALVEFEN
{
	/// <summary>
	/// Called with the item when one of its property upgrades has ended.
	/// </summary>
	public delegate void OnEndUpgrade(ItemBase item);

	/// <summary>
	/// An item the warehouse can upgrade: weapons, turrets and props.
	/// </summary>
	public interface IUpgradableItem
	{
		int Rank { get; }
		PromotionTable.Rank CurrentRank { get; }
		PromotionTable.ItemConfig ItemConfig { get; }
		OnEndUpgrade OnEndUpgrade { get; set; }
		bool CanUpgrade { get; }
		Property GetProperty(int index);
	}
}
