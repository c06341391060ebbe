namespace CALVEFEN
{
	/// <summary>
	/// Goods on sale: an item type with its price in money and in coins, and the player level it
	/// needs.
	/// </summary>
	public interface IStoreGoods
	{
		int Money { get; }
		int Coins { get; }
		string Name { get; }
		string LocName { get; }
		string Image { get; }
		int TypeID { get; }
		int BuyLevel { get; }
		/// <summary>
		/// An item of the goods' type, for showing it.
		/// </summary>
		ItemBase GoodsItem { get; }
		ItemBase CreateItem(int count);
	}
}
