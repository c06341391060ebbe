/*
 * One shop entry over an item type: Money, Coins and Level come from the element, while name,
 * image and ID read through the type.
 */
using System.Xml;

namespace CALVEFEN
{
	public class StoreGoods<T> : IStoreGoods where T : ItemType
	{
		protected T m_type;
		private ItemBase m_goodsItem;

		public StoreGoods(XmlElement element, T type)
		{
			m_type = type;
			Money = int.Parse(element.GetAttribute("Money"));
			Coins = int.Parse(element.GetAttribute("Coins"));
			RequiredLevel = int.Parse(element.GetAttribute("Level"));
			// A zero-count item made once and returned by GoodsItem every time, unlike CreateItem,
			// which makes a new item on each call.
			m_goodsItem = type.CreateItem(0);
		}

		public int Money { get; private set; }
		public int Coins { get; private set; }
		public int RequiredLevel { get; private set; }

		int IStoreGoods.BuyLevel
		{
			get { return RequiredLevel; }
		}

		public string Name
		{
			get { return m_type.Name; }
		}

		public string LocName
		{
			get { return m_type.LocName; }
		}

		public string Image
		{
			get { return m_type.Image; }
		}

		public int TypeID
		{
			get { return m_type.ID; }
		}

		public ItemBase GoodsItem
		{
			get { return m_goodsItem; }
		}

		public ItemBase CreateItem(int count)
		{
			return m_type.CreateItem(count);
		}
	}
}
